/*
 * Goes over every board cell and, for each tutorial-layer entity that has opacity, sets a fade to
 * alpha 0 over 0.2 seconds, flags an opacity update and removes input blocking. Tutorial entities
 * without opacity are left as they are.
 */
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{

    public class ResetTargets : Command
    {
        [Inject]
        public IBoard board {
            get;
            set;
        }

        public override void Execute()
        {
            for(int index = 0; index < board.count; index++)
            {
                Entity item = board.GetItemAt(LayerId.Tutorial, index);
                if(item.HasComponent(CId.Opacity))
                {
                    Opacity opacity = item.GetComponent<Opacity>(CId.Opacity);
                    opacity.tweenTime = 0.2f;
                    opacity.alpha = 0;

                    item.EnsureComponent(CId.UpdateOpacity);

                    item.PreventComponent(CId.InputBlocking);
                }
            }
        }
    }
}
