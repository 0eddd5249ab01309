using UnityEngine;

namespace DrawLines
{
	public class AudioSources : MonoBehaviour
	{
        //Audio Sources parent object-এর Instance
        private static AudioSources audioSourcesInstance;

        /// <summary>
        /// Only the first holder survives and persists across scenes, so sliders that find it by
        /// name always see one set of sources.
        /// </summary>
        void Awake()
		{
            //অবজেক্ট নতুন করে ক্রিয়েট করা ঠেকাতে
            if (audioSourcesInstance == null)
			{
				audioSourcesInstance = this;

				//প্যারেন্ট অবজেক্ট যেন আর নষ্ট না হয়
				DontDestroyOnLoad(gameObject);
			}

			else
			{
                //নতুন করে প্যারেন্ট ক্রিয়েট হলে ডিস্ট্রয় করে দেবে
                Destroy(gameObject);
			}
		}
	}
}
