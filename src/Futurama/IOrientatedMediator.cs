/*
 * Mediator that adds a RefreshView call with no arguments.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
   public interface IOrientatedMediator : IMediator
   {
      void RefreshView();
   }
}
