namespace Alsanor.Futurama
{
    /// <summary>
    /// Lifts stored user data to format version 4. No record tells which keys this step changed,
    /// so it only moves the version on.
    /// </summary>
    internal class UserDataMigration4 : BaseMigration
    {
        public UserDataMigration4() : base()
        {
            this.version = 4;
        }
    }
}
