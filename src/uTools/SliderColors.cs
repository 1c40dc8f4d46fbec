/*
 * Tints an image along a color ramp according to a slider's position. Start finds the Slider on
 * the same object, defaults the image to the first Image in its children, subscribes to value
 * changes and applies the starting color.
 */
namespace uTools
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SliderColors : MonoBehaviour
    {
        public Image target;        
        public Color[] colors = new Color[] { Color.red, Color.yellow, Color.green };

        private Slider mSlider;

        void Start()
        {
            mSlider = GetComponent<Slider>();

            if (mSlider == null)
            {
                Debug.LogError(" 'uSliderColors' can't find 'Slider'.");
                return;
            }

            if (target == null)
            {
                target = mSlider.GetComponentInChildren<Image>();
            }

            mSlider.onValueChanged.AddListener(OnValueChanged);
            

            OnValueChanged(mSlider.value);
        }

        public void OnValueChanged(float value)
        {
            // The slider value is normalized to 0..1 and scaled across the ramp: with three colors
            // and a normalized 0.75, t is 1.5, giving a color halfway between yellow and green.
            float t = (mSlider != null ? Mathf.InverseLerp(mSlider.minValue, mSlider.maxValue, value) : value) * (colors.Length - 1);
            int index = Mathf.FloorToInt(t);

            Color color = colors[0];

            // At the top end t equals colors.Length - 1 and there is no next color, so the last
            // color is used as it is.
            if (index + 1 < colors.Length)
            {
                color = Color.Lerp(colors[index], colors[index + 1], t - index);
            }
            else if (index < colors.Length)
            {
                color = colors[index];
            }
            target.color = color;
        }
    }
}
