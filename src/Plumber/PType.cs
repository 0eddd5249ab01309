using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.Purchasing.Extension;
using ZKWCryptoPlayerPrefs;

namespace Plumber
{
    public enum PType
    {
        /// <summary>
        /// Consumable is 0, so an unset product type reads as consumable.
        /// </summary>
        Consumable , NonConsumable , Subscription
    }
}
