/*
 * Mirrors CORBA struct event types as a DataSet. Each type gets a DataTable named after it,
 * holding one column with the whole event object and one column per member that maps to a plain
 * .NET type. Expand adds tables for new types and then links tables by relations wherever a
 * member's type is another table's key alias. PutEvent turns an event into a row by matching its
 * fields to members through their IIOP serialization order. The tables and keys maps store table
 * indexes by struct id and by key alias id, and are filled together with typeList.
 */
using System;
using System.Collections.Generic;
using System.Data;


using omg.org.CORBA;

using TypeCode = omg.org.CORBA.TypeCode;

namespace CommonNotification
{
    
    public partial class EventSet : DataSet
    {
        /// <summary>
        /// Shared ORB used both to build type codes from values and to look up .NET types for type
        /// codes.
        /// </summary>
        static OrbServices orb = OrbServices.GetSingleton();

        /// <summary>
        /// Key aliases are recognised as aliases whose content equals this long type code.
        /// </summary>
        static TypeCode long_tc = orb.create_long_tc();

        /// <summary>
        /// Types in the order their tables were added; a type's position here equals its table
        /// index stored in tables and keys.
        /// </summary>
        List<TypeCode> typeList;

        Dictionary<string,int> tables = new Dictionary<string, int>();
        Dictionary<string,int> keys=new Dictionary<string, int>();

        public EventSet(params TypeCode[] typeList)
            : base()
        {
            // The initial expansion runs between BeginInit and EndInit.
            BeginInit();            

            this.typeList = new List<TypeCode>();            

            Expand(typeList);

            EndInit();
        }

        /// <summary>
        /// Picks as the key the first member named "id" in any case whose type is an alias of CORBA
        /// long. Both outputs stay null when there is none, and non-struct codes throw.
        /// </summary>
        private void GetTableKey(TypeCode eventType, out TypeCode keyType, out string keyName)
        {            
            if (eventType.kind() != TCKind.tk_struct)
            {
                throw new ArgumentException("typeList[i].kind()!=CORBA.TCKind.tk_struct");
            }
            keyType = null;
            keyName = null;
            for (int i = 0; i < eventType.member_count(); i++)
            {
                if (eventType.member_name(i).ToLower() == "id")
                {
                    TypeCode mt = eventType.member_type(i);
                    if (mt.kind() == TCKind.tk_alias && mt.content_type().equal(long_tc))
                    {
                        keyType = mt;
                        keyName = eventType.member_name(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a member type to a new column, or returns null without adding one for types it
        /// cannot represent. Aliases of a key already known become read-only int columns, and other
        /// aliases unwrap recursively. Sequences and arrays become read-only strings, and the three
        /// listed struct ids map to DateTime, TimeSpan and Guid. Example: a member "Owner" typed
        /// with table A's key alias becomes a read-only, non-unique int column.
        /// </summary>
        private DataColumn MakeColumn(DataTable table, string name, TypeCode tc)
        {
            Type type = orb.get_type_for_tc(tc);

            bool isUnique = false;
            bool isReadonly = false;

            switch (tc.kind())
            {
                case TCKind.tk_alias:
                    if (keys.ContainsKey(tc.id()))
                    {
                        type = typeof(int);
                        // Only a table's own id column is unique; references to other tables may
                        // repeat.
                        isUnique = name.ToLower() == "id";
                        isReadonly = true;
                    }
                    else
                    {
                        return this.MakeColumn(table, name, tc.content_type());
                    }
                    break;
                case TCKind.tk_sequence:
                case TCKind.tk_array:
                    type = typeof(string);
                    isReadonly = true;
                    break;
                case TCKind.tk_null:
                    return null;
                case TCKind.tk_struct:
                case TCKind.tk_except:                    
                    switch (tc.id())
                    {
                        case "IDL:garvito.ru/Notification/DateTime:1.0":
                            type = typeof(DateTime);
                            break;
                        case "IDL:garvito.ru/Notification/TimeSpan:1.0":
                            type = typeof(TimeSpan);
                            break;
                        case "IDL:garvito.ru/Notification/Guid:1.0":
                            type = typeof(System.Guid);
                            break;
                        default:
                            return null;
                    }
                    break;
            }

            DataColumn column = table.Columns.Add(name, type);
            column.Unique=isUnique;
            column.ReadOnly=isReadonly;

            return column;
        }

        public DataTable GetTable(TypeCode tc)
        {
            lock (this)
            {
                // Throws KeyNotFoundException for a type that was never expanded.
                return this.Tables[tables[tc.id()]];
            }
        }

        /// <summary>
        /// Derives the type code from the event itself, so the event's type must already have a
        /// table. Only public fields carrying ExplicitSerializationOrderNr are read, and OrderNr is
        /// used as the member index; members without a column are skipped. The row is built and
        /// added under the table's lock.
        /// </summary>
        public void PutEvent(object theEvent)
        {
            TypeCode eventType = orb.create_tc_for(theEvent);

            DataTable table = this.GetTable(eventType);

            lock (table)
            {
                DataRow row = table.NewRow();

                Type type = theEvent.GetType();

                foreach (System.Reflection.FieldInfo fi in type.GetFields())
                {
                    object[] attrs = fi.GetCustomAttributes(typeof(Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr), true);

                    if (attrs.Length > 0)
                    {
                        int orderNr = ((Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr)attrs[0]).OrderNr;
                        
                        string memberName = eventType.member_name(orderNr);
                        
						if (table.Columns.Contains(memberName))
						{							
							row[memberName] = this.ConvertObject(fi.GetValue(theEvent));
						}
                    }
                }

                // The full event object is stored next to its flattened columns.
                row["?EVENT?"] = theEvent;
                
                table.Rows.Add(row);
            }
        }

        public IEnumerable<TypeCode> GetTypeCodes()
        {
            foreach (TypeCode tc in typeList)
            {
                yield return tc;
            }
        }

        /// <summary>Takes the bodies of the events, as ActiveConsumer hands them on (see ReceiveDelegate).</summary>
        public bool Expand(object[] events)
        {
            TypeCode[] zTypeCodes = new TypeCode[events.Length];

            for (int i = 0; i < events.Length; i++)
            {
                zTypeCodes[i] = orb.create_tc_for(events[i]);
            }

            return this.Expand(zTypeCodes);
        }


		/// <summary>
		/// Skips a type already in typeList or one whose name already has a table, so two types
		/// with the same name share one table. Returns true if at least one table was added.
		/// </summary>
		public bool Expand(TypeCode[] typeCodes)
        {
            lock (this)
            {
                bool added = false;

                foreach (TypeCode tc in typeCodes)
                {
                    if (!this.typeList.Contains(tc) && !this.Tables.Contains(tc.name()))
                    {
                        added = true;

                        int tIndex = this.typeList.Count;
                        this.typeList.Add(tc);

                        TypeCode keyType;
                        string keyName;

                        this.GetTableKey(tc, out keyType, out keyName);

                        if (keyType != null)
                        {
                            // A second type using the same key alias makes this Add throw.
                            this.keys.Add(keyType.id(), tIndex);
                        }

                        DataTable table = this.Tables.Add(tc.name());


                        
                        table.Columns.Add("?EVENT?", orb.get_type_for_tc(tc));
                        
                        
                        for (int i = 0; i < tc.member_count(); i++)
                        {
                            this.MakeColumn(table, tc.member_name(i), tc.member_type(i));
                        }

                        if (keyName != null)
                        {
                            // The primary key is what the relation loop below uses as the parent
                            // column.
                            table.PrimaryKey = new DataColumn[] { table.Columns[keyName] };
                        }

                        this.tables.Add(tc.id(), tIndex);
                    }
                }

                // Runs over every known type each call; a relation already added in an earlier
                // call is skipped.
                foreach (TypeCode tc in this.typeList)
                {
                    for (int i = 0; i < tc.member_count(); i++)
                    {
                        TypeCode mt = tc.member_type(i);
                        
                        // The relation name joins the referencing struct id and the member name.
                        // The parent is the key table's primary key and the child is the
                        // referencing column; the id member itself is excluded.
                        string relName = tc.id() + "/" + tc.member_name(i);
                        if (mt.kind() == TCKind.tk_alias && this.keys.ContainsKey(mt.id()) && tc.member_name(i).ToLower() != "id"
                            && !this.Relations.Contains(relName))
                        {
                            this.Relations.Add(
                                relName,
                                this.Tables[this.keys[mt.id()]].PrimaryKey[0],
                                this.Tables[this.tables[tc.id()]].Columns[tc.member_name(i)]
                                );
                        }
                    }
                }

                return added;
            }
        }

    }

  
}
