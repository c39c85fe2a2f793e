namespace Alsanor.Futurama
{
    /// <summary>
    /// Lifts stored user data to format version 2. No record tells which keys this step changed,
    /// so it only moves the version on.
    /// </summary>
    internal class UserDataMigration2 : BaseMigration
    {
        public UserDataMigration2() : base()
        {
            this.version = 2;
        }
    }
}
