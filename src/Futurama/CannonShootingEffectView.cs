/*
 * Points a single existing effect object toward each requested direction, using the same angle
 * step and per-direction offsets as the bullet effect. The rotation is reset to identity before
 * each Rotate call, so the last entry of "directions" decides the final orientation.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.SFS.Board;

namespace Alsanor.Futurama
{
    public class CannonShootingEffectView : EffectView
    {
        public GameObject effectGameObject;

        private readonly float _angle = 360 / BoardNeighbors.COUNT;

        private readonly float[]
            _angleOffsets = { 0f, 1f, -1f, 0f, 1f, -1f }; // index: 0=N, 1=NE, 2=NW, 3=S, 4=SE, 5=SW

        public float angleOffset = 4f; // degrees

        public override void Init(IDictionary<string, object> options)
        {
            if (options.ContainsKey("directions"))
            {
                int[] directions = (int[])options["directions"];
                foreach (int d in directions)
                {
                    ShootBullet(d, effectGameObject);
                }
            }
        }

        private void ShootBullet(int dir, GameObject effectGameObject)
        {
            effectGameObject.SetActive(true);
            // Dir 2 gives an offset of 4 * -1 = -4, so its tilt goes the opposite way from dir 1.
            float angle = angleOffset * _angleOffsets[dir];
            float totalAngle = dir * -_angle - angle;

            effectGameObject.transform.localRotation = Quaternion.identity;
            effectGameObject.transform.Rotate(new Vector3(0, 0, totalAngle));
            effectGameObject.transform.localPosition = Vector3.zero;
        }
    }
}
