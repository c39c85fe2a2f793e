/*
 * One data migration step: a settable version number and a Migrate call on ISbsData.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
	public interface IMigration
	{
		int version { get; set; }
		void Migrate(ISbsData sbsData);
	}
}
