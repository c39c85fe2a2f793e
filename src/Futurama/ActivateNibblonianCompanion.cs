using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Puts a Nibblonian on the activated tile in place of its item, as long as fewer than
    /// settings.maxNibblonianCount are on the board. From the next move on it eats its way across
    /// the board (HandleNibblonian).
    /// </summary>
    public class ActivateNibblonianCompanion : ActivatePlaceSpecialCompanion
    {
        [Inject]
        public INibblonian nibblonian { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            if (nibblonian.items.Count < settings.maxNibblonianCount)
            {
                base.Execute();
            }
        }

        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitNibblonian(item, index);
            nibblonian.items.Add(item);
        }
    }
}
