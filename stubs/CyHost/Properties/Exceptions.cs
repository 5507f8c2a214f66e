// Part of the stand-in CAD host: stands in for the host's exception types.
#if BRIVELIN
namespace Brivelin.CyUtil
#else
namespace Cad.CyUtil
#endif
{
    [Serializable]
    public class BaseArgumentException : ArgumentException
    {
        public BaseArgumentException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class BaseArgumentNullException : ArgumentNullException
    {
        public BaseArgumentNullException(string paramName) : base(paramName)
        {
        }

        public BaseArgumentNullException(string paramName, string message) : base(paramName, message)
        {
        }
    }

    /// <summary>An index out of range (System.IndexOutOfRangeException is sealed, so this derives from SystemException).</summary>
    [Serializable]
    public class BaseIndexOutOfRangeException : SystemException
    {
        public BaseIndexOutOfRangeException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class BaseNullReferenceException : NullReferenceException
    {
        public BaseNullReferenceException(string message) : base(message)
        {
        }
    }
}
