namespace Alsanor.Futurama
{
    /// <summary>
    /// Lifts stored user data to format version 7. No record tells which keys this step changed,
    /// so it only moves the version on.
    /// </summary>
    internal class UserDataMigration7 : BaseMigration
    {
        public UserDataMigration7() : base()
        {
            this.version = 7;
        }
    }
}
