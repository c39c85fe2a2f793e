/*
 * A UI root of one type that creates sub-views from prefab ids and lists the attached ones keyed
 * by string.
 */
using Alsanor.Strange.Mediators;
using System.Collections.Generic;


namespace Alsanor.Futurama
{
	public interface IUIRootView
	{
		UIScreenTypeId rootType { get; }
		IMediatableView CreateSubView( string prefabId );
		IDictionary<string, IMediatableView> attachedPrefabs { get; }
	}
}
