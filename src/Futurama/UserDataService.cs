/*
 * Configures the generic key-value store service for user data. It supplies the bucket name, the
 * local file name, the format version, the merge handler and the migration chain. Each migration
 * object carries the version it produces.
 */
namespace Alsanor.Futurama
{
    using Alsanor.Services.Core.Data;
    using Alsanor.Services.Core.Operations;
    using Alsanor.Services.Network;
    using Alsanor.Foundation.Json;

    /// <summary>
    /// Handles serialization of userData.
    /// </summary>
    public class UserDataService : KeyValueStoreService, IUserDataService
    {
        public const int FORMAT_VERSION = 8;

        public UserDataService()
        {
        }

        protected override string bucketName
        {
            get
            {
                // Same value as ServiceConstant.SBS_KV_BUCKET_USER_DATA.
                return "userData"; 
            }
        }

        protected override string fileName
        {
            get
            {
                return "userData.json"; 
            }
        }

        protected override IMergeHandler mergeHandler
        {
            get
            {
                // A new handler is built on every access; it keeps no fields, so instances are
                // interchangeable.
                return new UserDataMergeHandler();
            }
        }

        protected override int formatVersion
        {
            get
            {
                return FORMAT_VERSION;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Migrations are registered after base.Initialize, in ascending version order from 2
            // up to FORMAT_VERSION.
            this._migrations.Add(new UserDataMigration2());
            this._migrations.Add(new UserDataMigration3());
            this._migrations.Add(new UserDataMigration4());
            this._migrations.Add(new UserDataMigration5());
            this._migrations.Add(new UserDataMigration6());
            this._migrations.Add(new UserDataMigration7());
            this._migrations.Add(new UserDataMigration8());
        }
    }
}
