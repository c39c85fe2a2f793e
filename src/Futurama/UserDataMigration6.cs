namespace Alsanor.Futurama
{
    /// <summary>
    /// Lifts stored user data to format version 6. No record tells which keys this step changed,
    /// so it only moves the version on.
    /// </summary>
    internal class UserDataMigration6 : BaseMigration
    {
        public UserDataMigration6() : base()
        {
            this.version = 6;
        }
    }
}
