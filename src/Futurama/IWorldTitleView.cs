/*
 * Sets a heading and a subtitle, then animates them for a given duration.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IWorldTitleView : IMediatableView
	{
		void SetText( string head, string sub );

		void Animate( float showDuration );
	}
}
