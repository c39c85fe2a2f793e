/*
 * Receives a selected inbox list item as a list of ids and a type string.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;


namespace Alsanor.Futurama
{
    public interface InboxScrollViewSelectionTarget
    {
        void OnListItemSelected( List<string> id, string type );
    }
}
