/*
 * Signal carrying a world index and a load context.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class SetWorldAndLoadAsyncSignal : Signal<int, SetWorldAndLoadAsync.Context>
	{
		/// <summary>
		/// This overload dispatches with Context.None when no context is given.
		/// </summary>
		public void Dispatch(int worldIndex)
		{
			Dispatch(worldIndex, SetWorldAndLoadAsync.Context.None);
		}
	}
}
