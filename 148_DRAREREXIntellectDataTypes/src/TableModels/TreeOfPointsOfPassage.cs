/*
 * JSON-mapped shapes for a tree of passage points. PointPass is a child node with id, type and
 * name; PointPassAndAccessLevels is a reader with its parent reference, children and attached
 * access data; TypeTree pairs an object type with its parent type. The JsonProperty names tie each
 * member to the lower-case keys in the source JSON.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DRAREREX.Intellect.DataTypes.TableModels
{
    public class PointPass
    {
        [JsonProperty( "id" )]
        public String Id { set; get; }
        [JsonProperty( "objtype" )]
        public String Type { set; get; }
        [JsonProperty( "name" )]
        public String Name { set; get; }
    }
    public class PointPassAndAccessLevels
    {
        /// <summary>
        /// Id точки прохода
        /// </summary>
        [JsonProperty( "id" )]
        public String ReaderId { set; get; }
        /// <summary>
        /// Название точки прохода
        /// </summary>
        [JsonProperty( "objname" )]
        public String ReaderName { set; get; }
        /// <summary>
        /// Тип точки прохода
        /// </summary>
        [JsonProperty( "objtype" )]
        public String ReaderType { set; get; }
        /// <summary>
        /// Id родительского элемента
        /// </summary>
        [JsonProperty( "parent_id" )]
        public String ParentId { set; get; }
        /// <summary>
        /// Тип родительского элемента
        /// </summary>
        [JsonProperty( "parent_type" )]
        public String ParentType { set; get; }

        /// <summary>
        /// LevelIds, Levels, PersonIdArray, DepartmentIdArray and HasAccessEvent have no
        /// JsonProperty name, so they bind only under their own member names.
        /// </summary>
        public List<String> LevelIds { set; get; }
        /// <summary>
        /// Builds "id:type" from the parent fields, e.g. ParentId "5" and ParentType "T" give
        /// "5:T"; it is null if either part is null.
        /// </summary>
        public String Parent { get { return ( ParentId == null || ParentType == null ) ? null : ParentId + ":" + ParentType; } }
        public AccessLevels[] Levels { set; get; }
        /// <summary>
        /// The JSON "children" array fills this list, one PointPass per child node.
        /// </summary>
        [JsonProperty( "children" )]
        public List<PointPass> PointsArray { set; get; }
        public String[] PersonIdArray { set; get; }
        public String[] DepartmentIdArray { set; get; }

        public bool HasAccessEvent { get; set; }

    }
    public class TypeTree
    {
        public String objtype { set; get; }
        public String parent_type { set; get; }
    }
}
