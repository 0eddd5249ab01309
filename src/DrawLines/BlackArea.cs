using UnityEngine;

namespace DrawLines
{
	//এই ক্লাস অবজেক্টটি শুধু একটা কম্পোনেন্ট হবে
	[DisallowMultipleComponent]
	public class BlackArea : MonoBehaviour
	{
		//BlackArea অবজেক্টের Animator component
		private static Animator blackAreaAnimator;

		void Awake()
		{
            // Only the first Awake sets the shared animator. Show and Hide drive that one no
            // matter which instance calls them.
            if (blackAreaAnimator == null)
            {
                blackAreaAnimator = GetComponent<Animator>();
            }
        }

        /// <summary>
        /// Every enable lowers the overlay, so it starts hidden.
        /// </summary>
        void OnEnable()
		{
            Hide();
        }

		//নতুন লেভেল লোড করতে
		public static void Show()
		{
			// Calls made before any BlackArea has woken are ignored.
			if (blackAreaAnimator == null)
			{
				return;
			}

            //ব্ল্যাক এরিয়াকে up করতে
            blackAreaAnimator.SetBool("Running", true);
		}

		//এপ্লিকেশনের মাঝে ব্ল্যাক এরিয়াকে হাইড করতে
		public static void Hide()
		{
			//কম্পোনেন্ট থাকলে
			if (blackAreaAnimator != null)
			{
                //ব্ল্যাক এরিয়াকে down করতে
                blackAreaAnimator.SetBool("Running", false);
			}
		}
	}
}
