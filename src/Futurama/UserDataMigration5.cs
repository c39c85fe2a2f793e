namespace Alsanor.Futurama
{
    /// <summary>
    /// Lifts stored user data to format version 5. No record tells which keys this step changed,
    /// so it only moves the version on.
    /// </summary>
    internal class UserDataMigration5 : BaseMigration
    {
        public UserDataMigration5() : base()
        {
            this.version = 5;
        }
    }
}
