/*
 * Models a WiX feature whose dotted Name places it in a feature hierarchy, and collects the files
 * it installs. It renders two fragments: one declares the feature with references to its
 * sub-features and its component group, the other declares that group with a component reference
 * per file. Parent features come from dropping the last name element. A root with an empty name
 * sits above the top-level features.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WixBuilderT4Lib.WixSources
{
    public class WixFeature : WixTreeOrderableItem<WixFeature>
    {
        private readonly List<WixFile> _fileItems = new List<WixFile>();

        public WixFeature(
            string idPrefix,
            string name,
            WxsTagsAdditionalText wxsTagsAdditionalText,
            TreeOrderNavigator<WixFeature> treeOrderNavigator)
            : base(idPrefix, wxsTagsAdditionalText, treeOrderNavigator)
        {
            Name = name;
            // Registers all four derived ids, even for the root, whose empty name gives ids such
            // as FEATURE_App_.
            WxsTagsAdditionalText.MarkTagIds(FeatureFragmentId, FeatureId, ComponentGroupFragmentId, ComponentGroupId);
        }

        /// <summary>
        /// Empty for the root feature, otherwise the same as FeatureId.
        /// </summary>
        public string Id => !string.IsNullOrEmpty(Name) ? FeatureId : string.Empty;

        public string Name { get; }

        public void AddFile(WixFile file)
        {
            // There is no duplicate check, so a file added twice is referenced twice in the
            // component group.
            _fileItems.Add(file);
        }

        public WixFile[] FilesToBeInstalled => _fileItems.ToArray();

        public XElement ToWxsFeature()
        {
            // Only direct children get a FeatureRef here. Their own children are referenced from
            // their own Feature elements.
            var subFeatures = TreeOrderNavigator.GetChildrenOf(this);
            return MakeXElementWithAdditionalText(
                "Fragment",
                FeatureFragmentId,
                new XAttribute("Id", FeatureFragmentId),
                MakeXElementWithAdditionalText(
                    "Feature",
                    FeatureId,
                    new XAttribute("Id", FeatureId),
                    subFeatures.Select(f => new XElement("FeatureRef", new XAttribute("Id", f.Id))),
                    MakeXElementWithAdditionalText(
                        "ComponentGroupRef",
                        ComponentGroupId,
                        new XAttribute("Id", ComponentGroupId))));
        }

        public XElement ToWxsComponentGroup()
        {
            return MakeXElementWithAdditionalText(
                "Fragment",
                ComponentGroupFragmentId,
                new XAttribute("Id", ComponentGroupFragmentId),
                MakeXElementWithAdditionalText(
                    "ComponentGroup",
                    ComponentGroupId,
                    new XAttribute("Id", ComponentGroupId),
                    _fileItems.Select(fItem => fItem.ToWxsComponentRef())));
        }

        /// <summary>
        /// Example: prefix App and name Main.Docs give FEATURE_App_Main.Docs,
        /// FRAG_FEATURE_App_Main.Docs, COMPGRP_FILES_FEATURE_App_Main.Docs and
        /// FRAG_COMPGRP_FILES_FEATURE_App_Main.Docs.
        /// </summary>
        public string FeatureId => "FEATURE_" + IdPrefix + "_" + Name;
        public string FeatureFragmentId => "FRAG_" + FeatureId;
        public string ComponentGroupId => "COMPGRP_FILES_" + FeatureId;
        public string ComponentGroupFragmentId => "FRAG_" + ComponentGroupId;

        public override string ToString()
        {
            return $"{{WixFeature: Name='{Name}'}}";
        }

        public override string TreeOrderPath => Name;

        public override WixFeature CloneToTreeOrderRoot()
        {
            return new WixFeature(IdPrefix, string.Empty, WxsTagsAdditionalText, TreeOrderNavigator);
        }

        public override WixFeature CloneToTreeOrderParent()
        {
            // Main.Docs has parent Main. Main gives an empty base id and so null, which links
            // top-level features to the root. Dots inside $(var.…) references do not split the
            // name.
            var prevBaseId = Helpers.GetBaseId(Name);
            return !string.IsNullOrEmpty(prevBaseId)
                ? new WixFeature(IdPrefix, prevBaseId, WxsTagsAdditionalText, TreeOrderNavigator)
                : null;
        }
    }

    public class WixFeatureDescriptor : INewItemDescriptor<WixFeature>
    {
        private readonly string _idPrefix;
        private readonly string _name;
        private readonly WxsTagsAdditionalText _wxsTagsAdditionalText;
        private readonly TreeOrderNavigator<WixFeature> _treeOrderNavigator;

        public WixFeatureDescriptor(
            string idPrefix,
            string name,
            WxsTagsAdditionalText wxsTagsAdditionalText,
            TreeOrderNavigator<WixFeature> treeOrderNavigator)
        {
            _idPrefix = idPrefix;
            _name = name;
            _wxsTagsAdditionalText = wxsTagsAdditionalText;
            _treeOrderNavigator = treeOrderNavigator;
        }

        /// <summary>
        /// Builds a new feature from the captured arguments on each call.
        /// </summary>
        public WixFeature Create()
        {
            return new WixFeature(_idPrefix, _name, _wxsTagsAdditionalText, _treeOrderNavigator);
        }
    }
}
