/*
 * Three kinds of purchase product: consumable, non-consumable and subscription.
 */
using UnityEngine;

namespace Plumber
{
    public enum PType
    {
        Consumable , NonConsumable , Subscription
    }
}
