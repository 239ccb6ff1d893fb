using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    /// <summary>
    /// The site's model metadata: every model and property gets a PropertyTemplateMetadata (the report helpers read
    /// all of a report's properties through it) with the data-annotations values; a property that carries an editor
    /// attribute (ITemplatedProperty) also gets the editor template, the view-data key of its values, the property
    /// it depends on and the attribute itself.
    /// </summary>
    public class PropertyTemplateMetadataProvider : DataAnnotationsModelMetadataProvider
    {
        protected override ModelMetadata CreateMetadata(IEnumerable<Attribute> attributes, Type containerType, Func<object> modelAccessor, Type modelType, string propertyName)
        {
            var attributeList = attributes.ToList();
            var metadata = base.CreateMetadata(attributeList, containerType, modelAccessor, modelType, propertyName);
            var templated = attributeList.OfType<ITemplatedProperty>().FirstOrDefault();
            var editor = templated as PropertyEditorAttribute;

            return new PropertyTemplateMetadata(this, containerType, modelAccessor, modelType, propertyName)
            {
                TemplateHint = templated != null ? templated.TemplateName : metadata.TemplateHint,
                ViewDataKey = templated != null ? templated.ViewDataKey : null,
                DependOn = editor != null ? editor.DependOn : null,
                CustomAtribute = (Attribute)templated,
                DisplayName = metadata.DisplayName,
                Description = metadata.Description,
                DataTypeName = metadata.DataTypeName,
                DisplayFormatString = metadata.DisplayFormatString,
                EditFormatString = metadata.EditFormatString,
                NullDisplayText = metadata.NullDisplayText,
                Watermark = metadata.Watermark,
                ConvertEmptyStringToNull = metadata.ConvertEmptyStringToNull,
                HideSurroundingHtml = metadata.HideSurroundingHtml,
                IsReadOnly = metadata.IsReadOnly,
                IsRequired = editor != null && editor.IsRequiredSet ? editor.IsRequired : metadata.IsRequired,
                ShowForDisplay = metadata.ShowForDisplay,
                ShowForEdit = metadata.ShowForEdit,
            };
        }
    }
}
