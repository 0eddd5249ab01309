using UnityEngine;

namespace popStar
{
    /// <summary>
    /// Holds the coin pack chosen in the store until the purchase callback credits it.
    /// </summary>
    public class PopStarGamePlay : MonoBehaviour
    {
        public static PopStarGamePlay Instance;

        public int coin2buy;

        void Awake()
        {
            Instance = this;
        }
    }
}
