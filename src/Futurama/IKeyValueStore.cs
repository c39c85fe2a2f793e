using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Network;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The synchronous disk calls below sit beside the asynchronous work that IAsyncService brings
    /// in.
    /// </summary>
    public interface IKeyValueStore : IAsyncService
    {
       /// <summary>
       /// This is where the data is stored after a load or store operation.
       /// </summary>
       JSONNode data { get; }

    	/// <summary>
    	/// The latest etag received from the server. Is null if there is no current data on the server. Is invalid if there is no local data.
    	/// </summary>
       string eTag { get; }

	   /// <summary>
	   /// A plain object, useful only for its identity, for example as the target of a lock
	   /// statement shared by code that reads or writes data.
	   /// </summary>
	   object dataLock { get; }

	   /// <summary>
	   /// This is a synchronous operation to retrieve KVS data from disk
	   /// </summary>
	   /// <returns>KVS data</returns>
	   JSONNode LoadFromDisk();

	   /// <summary>
	   /// This is a synchronous operation to store data to disk
	   /// </summary>
	   /// <param name="data"></param>
	   void WriteToDisk(JSONNode data);

	   /// <summary>
	   /// This is a synchronous operation. Once it's done, you can start observing.
	   /// The result of the network request needs to be in UpToDate or NoContent, else this is a no-op
	   /// </summary>
	   /// <param name="data">The data to write to disk, </param>
	   /// <param name="etag">The etag to set, null to not set it manually.</param>
	   void SynchronizeWithNetwork(JSONNode data, string etag = null);
    }
}
