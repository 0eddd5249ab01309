/*
 * Helpers for null checks that honor an overridden Equals, for comparing delegates, and for
 * collecting a GameObject's components for injection, where a GameObjectContext stands in for its
 * whole subtree.
 */
using System;
using System.Collections.Generic;
using ModestTree;
using UnityEngine;

namespace Zenject.Internal
{
    public class ZenUtilInternal
    {
        public static bool IsNull(object obj)
        {
            // The Equals(null) check also catches Unity objects that were destroyed but are still
            // referenced, because UnityEngine.Object overrides Equals.
            return obj == null || obj.Equals(null);
        }

        public static bool AreFunctionsEqual(Delegate left, Delegate right)
        {
            return left.Target == right.Target && left.Method() == right.Method();
        }

        public static IEnumerable<Component> GetInjectableComponentsBottomUp(
            GameObject gameObject, bool recursive)
        {
            var context = gameObject.GetComponent<GameObjectContext>();

            // A GameObjectContext ends the walk, so only it is yielded and neither this object's
            // other components nor its children are.
            if (context != null)
            {
                yield return context;
                yield break;
            }

            if (recursive)
            {
                // Notice that we go bottom-up instead of top-down as you might expect
                foreach (Transform child in gameObject.transform)
                {
                    // The recursion applies the same context rule to each child, so a child that
                    // has a GameObjectContext contributes only that context.
                    foreach (var subChild in GetInjectableComponentsBottomUp(child.gameObject, recursive))
                    {
                        yield return subChild;
                    }
                }
            }

            foreach (var component in gameObject.GetComponents<Component>())
            {
                yield return component;
            }
        }
    }
}
