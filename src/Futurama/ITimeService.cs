/*
 * Provides a minimum current time and whether that time has been validated.
 */
using System;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public interface ITimeService
	{
		DateTime currentMinTime { get; }
		bool isTimeValidated { get; }
	}
}
