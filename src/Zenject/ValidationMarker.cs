/*
 * Holds a Type given at construction; MarkedType can be set only from inside this class.
 */
using Zenject;
using System;
using ModestTree;

namespace Zenject
{
    public class ValidationMarker
    {
        public ValidationMarker(Type markedType)
        {
            MarkedType = markedType;
        }

        public Type MarkedType
        {
            get;
            private set;
        }
    }
}
