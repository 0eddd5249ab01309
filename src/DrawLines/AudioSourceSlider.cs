using UnityEngine;
using UnityEngine.UI;

namespace DrawLines
{
    public class AudioSourceSlider : MonoBehaviour
    {
        public string audioSourceHolderName;

        /// <summary>
        /// Range only limits Inspector input to 0 or 1; the bounds check below still guards holders
        /// with fewer sources.
        /// </summary>
        [Range(0, 1)]
        public int audioSourceIndex;

        /// <summary>
        /// Runs once, so the slider shows the volume as it is at Start; later volume changes are
        /// not reflected here.
        /// </summary>
        void Start()
        {
            //যদি নামটা না পাওয়া যায়
            if (string.IsNullOrEmpty(audioSourceHolderName))
            {
                return;
            }

            //অডিও প্যারেন্ট অবজেক্ট ধরতে নাম দিয়ে খোঁজ করে
            GameObject audioSourceHolder = GameObject.Find(audioSourceHolderName);

            if (audioSourceHolder != null)
            {
                //এই GameObject-টি একটি স্লাইডার হলে
                Slider slider = GetComponent<Slider>();

                if (slider != null)
                {
                    //audio source অবজেক্ট সকল অডিও source-কে array-তে নেয়া
                    AudioSource[] audioSources = audioSourceHolder.GetComponents<AudioSource>();

                    if (audioSourceIndex >= 0 && audioSourceIndex < audioSources.Length)
                    {
                        //স্লাইডারের ভ্যালু audio source-এর সাথে মেলায়
                        slider.value = audioSources[audioSourceIndex].volume;
                    }
                }
            }
            else
            {
                Debug.Log("AudioSources holder is not found");
            }
        }
    }
}
