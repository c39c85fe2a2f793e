/*
 * Upgrades stored twitcher data to format version 2 by adding an etag key with a placeholder value
 * to the stored JSON.
 */
using System;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama {
	internal class TwitcherDataMigration2 : BaseMigration {
		public TwitcherDataMigration2() {
			version = 2;
		}
		public override void Migrate(ISbsData sbsData) {
			try {
				base.Migrate(sbsData);
				JSONNode data = JSON.Deserialize(sbsData.Data);
				data.Add("etag", "____NOT_SET____");
				sbsData.Data = JSON.Serialize(data);
			}
			catch (Exception e) {
				Log.InfoFormat("TWITCHER DATA MIGRATION 2 : EXCEPTION = {0}", e);
				Log.ErrorFormat("TWITCHER DATA MIGRATION 2 : FAILED TO MIGRATE DATA = {0}", sbsData.Data);
			}
		}
	}
}
