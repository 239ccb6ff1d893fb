/*
 * Base for serializable criteria. It owns the time filter and the ordered parameter list that
 * subclasses fill, exposes that list as an array, and supplies cloning and serialization version
 * support. Subclasses override FillParameterList, call the base first, then append their own
 * parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    public abstract class SerializableCriterion : SerializableObject, ICriterion
    {
        private const int VERSION_TIME_FILTER = 1;

        /// <summary>
        /// Its MinVersion and GetSerializationVersion both use VERSION_TIME_FILTER, which has the
        /// value 1.
        /// </summary>
        [Serialize("TimeFilter", MinVersion = VERSION_TIME_FILTER)]
        protected readonly TimeFilterParameter TimeFilter = new TimeFilterParameter{IsVisible = true, Enabled = true};

        protected readonly List<IParameter> ParameterList = new List<IParameter>();


        protected SerializableCriterion()
        {
            
        }

        protected SerializableCriterion(SerializationInfo info, StreamingContext context) : base(info, context, VersionCheck.Strict)
        {
        }

        protected override int GetSerializationVersion()
        {
            return VERSION_TIME_FILTER;
        }

        public IParameter[] Parameters
        {
            // ToArray returns a copy, so changing the returned array leaves ParameterList
            // untouched.
            get { return ParameterList.ToArray(); }
        }

        public virtual bool MQRequires
        {
            get { return false; }
        }

        /// <summary>
        /// Defaults to false; the zone criteria that can find abandoned objects report otherwise.
        /// </summary>
        public virtual bool IsAbandonedObjectAvailable => false;

        public virtual bool AcceptPersonalDataRestrictions()
        {
            return true;
        }

        protected virtual void FillParameterList()
        {
            // Clearing first means repeated calls do not duplicate entries, and the time filter is
            // always the first entry.
            ParameterList.Clear();
            ParameterList.Add(TimeFilter);
        }

        public virtual ICriterion Clone()
        {
            return SerializeHelper.DeepCopy(this);
        }
    }
}
