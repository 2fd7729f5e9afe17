// Stand-in for UnityEngine's MonoBehaviour: a game script, with coroutines and delayed calls by name.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Engine.Call(this, m, value == null ? null : new[] { value }) as IEnumerator;
            return routine == null ? null : StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

        public void CancelInvoke() => Engine.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }
}
