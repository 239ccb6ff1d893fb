/*
 * Evaluation context for P predicates. It resolves property names against a PropertiesContext. It
 * also supplies the computed property "this.FileExist", taken from the qcsv file's source path
 * after variable substitution.
 */
using System;

using WixBuilderT4Lib.BuildProperties;
using WixBuilderT4Lib.Qcsv;
using WixBuilderT4Lib.WixSources;

namespace WixBuilderT4Lib.Logic
{
    public class PLogicContext : ILogicContext
    {
        readonly PropertiesContext _propertiesContext;

        readonly QcsvFile _qcsvFile;

        public PLogicContext(QcsvFile qcsvFile, PropertiesContext propertiesContext)
        {
            _qcsvFile = qcsvFile;
            _propertiesContext = propertiesContext;
        }

        public bool TestPropertyValue(string propertyName, string valueForComparison)
        {
            IProperty property = GetProperty(propertyName);

            return property.TestStrValue(valueForComparison);
        }

        public bool TestPropertyValue(string propertyName, bool valueForComparison)
        {
            // Only a BoolProperty can be tested against a bool; any other property type throws.
            if (GetProperty(propertyName) is BoolProperty boolProperty)
                return boolProperty.BoolValue == valueForComparison;

            throw new Exception("Property '" + propertyName + "' is not boolean");
        }

        IProperty GetProperty(string propertyName)
        {
            // Checked before the lookup, so this name overrides any declared property with the
            // same name; the disk is checked on every evaluation.
            if (propertyName == "this.FileExist")
            {
                string filePath = Helpers.ProcessWixVariables(_qcsvFile.FileSourcePath, _propertiesContext);
                return new BoolProperty("this.FileExist", System.IO.File.Exists(filePath));
            }

            // An undeclared name throws rather than evaluating to false.
            if (!_propertiesContext.TryGetValue(propertyName, out IProperty property))
                throw new Exception("Property '" + propertyName + "' is not declared");

            return property;
        }
    }
}
