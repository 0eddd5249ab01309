/*
 * Holds a method and its list of injectable infos, set once in the constructor and exposed through
 * getters.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Zenject
{
    public class PostInjectableInfo
    {
        readonly MethodInfo _methodInfo;
        readonly List<InjectableInfo> _injectableInfo;

        public PostInjectableInfo(
            MethodInfo methodInfo, List<InjectableInfo> injectableInfo)
        {
            _methodInfo = methodInfo;
            _injectableInfo = injectableInfo;
        }

        public MethodInfo MethodInfo
        {
            get
            {
                return _methodInfo;
            }
        }

        /// <summary>
        /// Although it is typed as IEnumerable, this returns the same list passed to the
        /// constructor, so changes the caller makes to that list show through here.
        /// </summary>
        public IEnumerable<InjectableInfo> InjectableInfo
        {
            get
            {
                return _injectableInfo;
            }
        }
    }
}
