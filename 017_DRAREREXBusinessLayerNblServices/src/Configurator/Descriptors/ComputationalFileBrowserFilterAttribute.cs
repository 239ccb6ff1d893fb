/*
 * Pairs a caller-supplied description with one of three file-filter expressions, chosen by a
 * FileBrowserFilterType, and returns both as a tuple for a file browser. The expressions are built
 * once per process in static fields, so every instance shares them. The constructor only stores
 * its arguments, so an unsupported filter type surfaces when GetFileFilterExpression is called,
 * not when the attribute is applied.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ComputationalFileBrowserFilterAttribute : Attribute, IFileBrowserFilterAttribute
    {
        private static readonly string _afsFileFilterExpression =
            FileFilterHelper.FileBrowserFilterExpression("afs");

        private static readonly string _audioFileFilterExpression =
            FileFilterHelper.FileBrowserFilterExpression(FileSystemConsts.AUDIO_FILE_EXTENSIONS);

        private static readonly string _watermarkFileFilterExpression =
            FileFilterHelper.FileBrowserFilterExpression(FileSystemConsts.WATERMARK_FILE_EXTENSIONS);

        private readonly FileBrowserFilterType _fileFilter;
        private readonly string _filterDescription;

        public ComputationalFileBrowserFilterAttribute(string filterDescription, FileBrowserFilterType fileFilter)
        {
            _fileFilter = fileFilter;
            _filterDescription = filterDescription;
        }

        #region IFileBrowserFilterAttribute Members

        public (string Description, string Expression) GetFileFilterExpression()
        {
            // AFS, Audio and Watermark map to the cached expressions. Any other enum value throws
            // InvalidOperationException on each call.
            var fileBrowserFilterExpression = _fileFilter switch
            {
                FileBrowserFilterType.AFS => _afsFileFilterExpression,
                FileBrowserFilterType.Audio => _audioFileFilterExpression,
                FileBrowserFilterType.Watermark => _watermarkFileFilterExpression,
                _ => throw new InvalidOperationException()
            };
            return (_filterDescription, fileBrowserFilterExpression);
        }

        #endregion
    }
}
