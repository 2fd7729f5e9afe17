/*
 * Spawns lightning bolts between two random points inside a configurable box, and flickers an
 * optional light at the box's center. CreateLightningBolt replaces the bolt's endpoints before
 * passing it to the base class, and switches the light on. Start keeps the light off until the
 * first bolt.
 */
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningFieldScript : LightningBoltPrefabScriptBase
    {
        [Tooltip("The bounds to put the field in.")]
        public Bounds FieldBounds;
        [Tooltip("Optional light for the lightning field to emit")]
        public Light Light;

        private Vector3 RandomPointInBounds()
        {
            // Each axis is drawn independently and uniformly between the box's min and max, so a
            // zero-size box always gives its center.
            float x = Random.Range(FieldBounds.min.x, FieldBounds.max.x);
            float y = Random.Range(FieldBounds.min.y, FieldBounds.max.y);
            float z = Random.Range(FieldBounds.min.z, FieldBounds.max.z);
            return new Vector3(x, y, z);
        }

        protected override void Start()
        {
            base.Start();
            if (Light != null)
            {
                Light.enabled = false;
            }
        }

        protected override void Update()
        {
            base.Update();
            if (Light != null)
            {
                Light.transform.position = FieldBounds.center;
                // Intensity is re-rolled every frame between 2.8 and 3.2, which makes the flicker;
                // nothing here switches the light off again once a bolt has enabled it.
                Light.intensity = Random.Range(2.8f, 3.2f);
            }
        }

        public override void CreateLightningBolt(LightningBoltParameters parameters)
        {
            // Any Start and End the caller set are discarded and replaced with fresh random
            // points.
            parameters.Start = RandomPointInBounds();
            parameters.End = RandomPointInBounds();

            if (Light != null)
            {
                Light.enabled = true;
            }
            base.CreateLightningBolt(parameters);
        }
    }
}
