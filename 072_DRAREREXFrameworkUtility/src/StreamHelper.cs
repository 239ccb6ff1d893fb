using System.IO;

namespace DRAREREX.Framework.Utility
{
    public static class StreamHelper
    {
        /// <summary>
        /// Copies the source, from its start when seekOriginBegin is set (else from its position), into a new stream
        /// of type T, which is handed back rewound to its start when seekOriginBegin is set.
        /// </summary>
        public static T CopyToNewStream<T>(Stream source, bool seekOriginBegin) where T : Stream, new()
        {
            var result = new T();
            if (seekOriginBegin)
                source.Seek(0, SeekOrigin.Begin);
            source.CopyTo(result);
            if (seekOriginBegin)
                result.Seek(0, SeekOrigin.Begin);
            return result;
        }
    }
}
