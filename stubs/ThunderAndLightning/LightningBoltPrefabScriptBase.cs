// Stand-in for the Thunder and Lightning effect kit: bolts are requested but nothing is drawn.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltParameters
    {
        public Vector3 Start;
        public Vector3 End;
    }

    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        public virtual void CreateLightningBolt(LightningBoltParameters parameters)
        {
        }

        public void CallLightning()
        {
            CreateLightningBolt(new LightningBoltParameters());
        }
    }
}
