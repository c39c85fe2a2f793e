/*
 * Updateable config contract exposing a read-only configVersion integer.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
   public interface IGeneral : IUpdateable
   {
      int configVersion { get; }
   }
}
