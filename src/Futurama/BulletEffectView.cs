/*
 * Spawns bullet copies from one of two template objects, two per requested board direction, each
 * rotated about Z to point its way. Init picks the triple template when the "triple" key is
 * present at all, whatever its value, and reads an int[] stored under "directions". The copies
 * become children of this effect, which lets ResetEffectForPooling destroy them while keeping the
 * templates.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.SFS.Board;

namespace Alsanor.Futurama
{
    public class BulletEffectView : EffectView
    {
        public GameObject bulletPrefab;
        public GameObject bullet3Prefab;
        /// <summary>
        /// Integer division of 360 by the neighbor count, done before the result is converted to
        /// float.
        /// </summary>
        private readonly float _angle = 360 / BoardNeighbors.COUNT;

        private readonly float[]
            _angleOffsets = { 0f, 1f, -1f, 0f, 1f, -1f }; // index: 0=N, 1=NE, 2=NW, 3=S, 4=SE, 5=SW

        public float angleOffset = 4f; // degrees

        private void Awake()
        {
            // The templates are hidden so that only the instantiated copies show.
            bulletPrefab.SetActive(false);
            bullet3Prefab.SetActive(false);
        }

        public override void Init(IDictionary<string, object> options)
        {
            GameObject prefab = options.ContainsKey("triple") ? bullet3Prefab : bulletPrefab;

            if (options.ContainsKey("directions"))
            {
                int[] directions = (int[])options["directions"];

                foreach (int d in directions)
                {
                    ShootBullet(d, prefab);
                    // Each direction also fires a second bullet the opposite way.
                    ShootBullet(BoardNeighbors.OPPOSITE_OF(d), prefab);
                }
            }
        }

        private void ShootBullet(int dir, GameObject prefab)
        {
            GameObject bullet = Instantiate(prefab);
            bullet.SetActive(true);
            bullet.transform.parent = transform;

            // If _angle were 60, dir 1 would give an offset of 4 * 1 = 4 and a total of -60 - 4 =
            // -64 degrees.
            float angle = angleOffset * _angleOffsets[dir];
            float totalAngle = dir * -_angle - angle;

            bullet.transform.Rotate(new Vector3(0, 0, totalAngle));
            bullet.transform.localPosition = Vector3.zero;
        }

        private void OnDestroy()
        {
            bulletPrefab = null;
            bullet3Prefab = null;
        }

        public override void ResetEffectForPooling()
        {
            //Remove all copies which are in the transform, except for the one in bulletprefab.
            foreach (Transform child in transform)
            {
                if (child != transform && child.gameObject != bulletPrefab && child.gameObject != bullet3Prefab)
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }
}
