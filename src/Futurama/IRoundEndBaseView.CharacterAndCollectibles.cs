/*
 * Declares the character and collectibles members of the round-end view interface, one of its
 * partial declarations split across files.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public partial interface IRoundEndBaseView : IWireableView
    {
        void SetCharacter( string name, string nameTranslation, string skin, string expression );

        void SetupCollectibles( CollectiblesProgressView.ViewData data, IAudioService audioService );
        void SetCollectiblesActive( bool active, bool lockButtons, bool visible = false );
    }
}
