/*
 * Looks up tutorials and pregame tutorials by level name, each paired with a Has check for the
 * same name.
 */
namespace Alsanor.Futurama
{
    public interface ITutorialList : IUpdateable
    {
        ITutorial GetTutorial(string levelName);

        bool HasTutorial(string levelName);

		PregameTutorial GetPregameTutorial(string levelName);

		bool HasPregameTutorial(string levelName);
    }
}
