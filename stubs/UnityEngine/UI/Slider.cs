// Stand-in for UnityEngine.UI's Slider: a value kept within minValue..maxValue.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float min, max = 1f, current;

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get { return current; }
            // No onValueChanged event is raised here, unlike Unity's Slider.
            set { current = value < min ? min : value > max ? max : value; }
        }
    }
}
