namespace Alsanor.Futurama
{
    /// <summary>
    /// Lifts stored user data to format version 3. No record tells which keys this step changed,
    /// so it only moves the version on.
    /// </summary>
    internal class UserDataMigration3 : BaseMigration
    {
        public UserDataMigration3() : base()
        {
            this.version = 3;
        }
    }
}
