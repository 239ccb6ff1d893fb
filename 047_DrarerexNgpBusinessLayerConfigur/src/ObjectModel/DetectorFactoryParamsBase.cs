using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// The part that the parameters for creating a detector share: the detector types offered (filled by the
    /// derived class) and the chosen one.
    /// </summary>
    public class DetectorFactoryParamsBase : INotifyPropertyChanged
    {
        private DetectorType _detectorType;

        protected readonly List<UnitTypeWrapper> _detectorTypeList = new List<UnitTypeWrapper>();

        [VariableValueEnum("DetectorTypeEnum")]
        [VariableReadOnly("DetectorTypeReadOnly")]
        [LocalizedDisplayName("DetectorFactoryParams_DetectorType")]
        [LocalizedDescription("DetectorFactoryParams_DetectorTypeDescription")]
        [LocalizedCategory("Category_NewDetector")]
        public DetectorType DetectorType
        {
            get { return _detectorType; }
            set
            {
                if (_detectorType != value)
                {
                    _detectorType = value;
                    onPropertyChanged("DetectorType");
                }
            }
        }

        [Browsable(false)]
        public ICollection<UnitTypeWrapper> DetectorTypeEnum
        {
            get { return _detectorTypeList; }
        }

        [Browsable(false)]
        public bool DetectorTypeReadOnly
        {
            get { return _detectorTypeList.Count < 2; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void onPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
