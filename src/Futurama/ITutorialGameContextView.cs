/*
 * Declares a tutorial context view that creates sub-views from prefab ids, looks up UI root views
 * by type, and turns its visibility on or off.
 */
using Alsanor.Strange.Mediators;


namespace Alsanor.Futurama
{
	public interface ITutorialGameContextView : IContextView, IMediatableView
	{
		ITutorialView tutorialView { get; }

		IMediatableView CreateSubView( string prefabId );

		IUIRootView GetUIRootView( UIScreenTypeId type );

		void SetVisibility( bool visible );
	}
}
