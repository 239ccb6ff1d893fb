/*
 * Declares the RealtimeRecognition module's wire types: image, item and list records, change
 * results, a list-change event, and DataValue. DataValue is a tagged union whose active branch is
 * chosen by a DataType discriminator. It keeps one private field per branch plus an initialized
 * flag. Each Set method stores a value, sets the discriminator and marks the union initialized,
 * and each Get method checks both before returning. Item embeds a DataValue, so an Item's Data is
 * readable only through the getter that matches its discriminator.
 */
namespace garvito.ru {
    namespace RealtimeRecognition {
        /// <summary>
        /// Image pairs an id with raw bytes sent as an IDL octet sequence; the constructor keeps
        /// the caller's array rather than a copy.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/Image:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct Image : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.Notification.Guid Id;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public byte[] Data;
            
            public Image(garvito.ru.Notification.Guid Id, byte[] Data) {
                this.Id = Id;
                this.Data = Data;
            }
        }
        
        /// <summary>
        /// Marshalled as an IDL union, not a struct. A default DataValue has m_initalized false and
        /// no branch, so every getter throws until a setter or SetDefault runs.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlUnionAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/DataValue:1.0")]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct DataValue : Ch.Elca.Iiop.Idl.IIdlEntity, System.Runtime.Serialization.ISerializable {
            /// <summary>
            /// Cached type that GetFieldForDiscriminator uses to look up branch fields by name.
            /// </summary>
            public static System.Type s_type = typeof(DataValue);
            
            /// <summary>
            /// True once any Set method or SetDefault has run, and after deserializing a value that
            /// was initialized when written.
            /// </summary>
            public bool IsInitalized {
                get {
                    return m_initalized;
                }
            }
            
            private bool m_initalized;
            
            /// <summary>
            /// Selects which branch field holds data: DT_ImageFace for m_ImageValue,
            /// DT_ImageSeqFood for m_ImageSeqValue, DT_Plate for m_WStringValue. Before
            /// initialization it holds the enum's default value.
            /// </summary>
            public global::garvito.ru.RealtimeRecognition.DataType Discriminator {
                get {
                    return m_discriminator;
                }
            }
            
            private global::garvito.ru.RealtimeRecognition.DataType m_discriminator;
            /// <summary>
            /// Branch storage where only the field named by the discriminator is meaningful.
            /// Setting another branch does not clear this one, but no getter returns it then and
            /// GetObjectData skips it.
            /// </summary>
            private global::garvito.ru.RealtimeRecognition.Image m_ImageValue;
            
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            private global::garvito.ru.RealtimeRecognition.Image[] m_ImageSeqValue;
            
            /// <summary>
            /// Wide-string branch, used when the discriminator is DT_Plate.
            /// </summary>
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            private string m_WStringValue;
            
            /// <summary>
            /// Lists the three discriminator values that have their own branch. Any other DataType
            /// value is a default case with no field, which GetDefaultField returning null matches.
            /// </summary>
            private static object[] GetCoveredDiscrValues() {
                object[] retval = new object[3];
                retval[0] = global::garvito.ru.RealtimeRecognition.DataType.DT_ImageFace;
                retval[1] = global::garvito.ru.RealtimeRecognition.DataType.DT_ImageSeqFood;
                retval[2] = global::garvito.ru.RealtimeRecognition.DataType.DT_Plate;
                return retval;
            }
            
            /// <summary>
            /// Returns the image only when the union is initialized and the discriminator is
            /// DT_ImageFace. Otherwise it throws BAD_OPERATION with minor code 34 and
            /// Completed_MayBe. For example, after SetImageSeqValue(images) this call throws,
            /// because the discriminator is DT_ImageSeqFood.
            /// </summary>
            public global::garvito.ru.RealtimeRecognition.Image GetImageValue() {
                omg.org.CORBA.CompletionStatus vcCOMPLETION_STATUS = omg.org.CORBA.CompletionStatus.Completed_MayBe; ;
                if ((m_initalized != true)) {
                    throw new omg.org.CORBA.BAD_OPERATION(34, vcCOMPLETION_STATUS);
                }
                if ((m_discriminator != global::garvito.ru.RealtimeRecognition.DataType.DT_ImageFace)) {
                    throw new omg.org.CORBA.BAD_OPERATION(34, vcCOMPLETION_STATUS);
                }
                return m_ImageValue;
            }
            
            /// <summary>
            /// Overwrites the discriminator, so the union switches to the image branch whatever it
            /// held before. DataValue is a struct, so call this on a variable or field, not on a
            /// copy, or the change is lost.
            /// </summary>
            public void SetImageValue(global::garvito.ru.RealtimeRecognition.Image val) {
                m_initalized = true;
                m_ImageValue = val;
                m_discriminator = global::garvito.ru.RealtimeRecognition.DataType.DT_ImageFace;
            }
            
            /// <summary>
            /// Same two checks as GetImageValue, but against DT_ImageSeqFood. It returns the stored
            /// array itself, which is null if null was set.
            /// </summary>
            [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public global::garvito.ru.RealtimeRecognition.Image[] GetImageSeqValue() {
                omg.org.CORBA.CompletionStatus vcCOMPLETION_STATUS = omg.org.CORBA.CompletionStatus.Completed_MayBe; ;
                if ((m_initalized != true)) {
                    throw new omg.org.CORBA.BAD_OPERATION(34, vcCOMPLETION_STATUS);
                }
                if ((m_discriminator != global::garvito.ru.RealtimeRecognition.DataType.DT_ImageSeqFood)) {
                    throw new omg.org.CORBA.BAD_OPERATION(34, vcCOMPLETION_STATUS);
                }
                return m_ImageSeqValue;
            }
            
            /// <summary>
            /// Marks the union initialized on the DT_ImageSeqFood branch. The array is stored by
            /// reference, and null is accepted here.
            /// </summary>
            public void SetImageSeqValue([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)] global::garvito.ru.RealtimeRecognition.Image[] val) {
                m_initalized = true;
                m_ImageSeqValue = val;
                m_discriminator = global::garvito.ru.RealtimeRecognition.DataType.DT_ImageSeqFood;
            }
            
            /// <summary>
            /// Returns the wide string only on the DT_Plate branch. For example, after
            /// SetWStringValue("A1") this returns "A1", while GetImageValue on the same value
            /// throws BAD_OPERATION.
            /// </summary>
            [return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            public string GetWStringValue() {
                omg.org.CORBA.CompletionStatus vcCOMPLETION_STATUS = omg.org.CORBA.CompletionStatus.Completed_MayBe; ;
                if ((m_initalized != true)) {
                    throw new omg.org.CORBA.BAD_OPERATION(34, vcCOMPLETION_STATUS);
                }
                if ((m_discriminator != global::garvito.ru.RealtimeRecognition.DataType.DT_Plate)) {
                    throw new omg.org.CORBA.BAD_OPERATION(34, vcCOMPLETION_STATUS);
                }
                return m_WStringValue;
            }
            
            /// <summary>
            /// Switches the union to DT_Plate and stores the string, which is sent as an IDL
            /// wstring.
            /// </summary>
            public void SetWStringValue([Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] string val) {
                m_initalized = true;
                m_WStringValue = val;
                m_discriminator = global::garvito.ru.RealtimeRecognition.DataType.DT_Plate;
            }
            
            /// <summary>
            /// Selects a discriminator that has no branch field, so only the tag is set. Passing
            /// any of the three covered values throws BAD_PARAM; the check runs after both fields
            /// are assigned.
            /// </summary>
            public void SetDefault(global::garvito.ru.RealtimeRecognition.DataType discrVal) {
                m_initalized = true;
                m_discriminator = discrVal;
                // True for DT_ImageFace, DT_ImageSeqFood or DT_Plate. For example,
                // SetDefault(DT_Plate) throws, while a DataType value outside those three passes.
                if (((((m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_ImageFace) 
                            || (m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_ImageSeqFood)) 
                            || (m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_Plate)) 
                            == true)) {
                    throw new omg.org.CORBA.BAD_PARAM(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
                }
            }
            
            
            /// <summary>
            /// Maps a discriminator to its branch field by reflection on s_type with non-public
            /// instance binding. The name strings must match the private field names exactly, and
            /// any uncovered discriminator yields null.
            /// </summary>
            private static System.Reflection.FieldInfo GetFieldForDiscriminator(global::garvito.ru.RealtimeRecognition.DataType discrVal) {
                if ((discrVal == global::garvito.ru.RealtimeRecognition.DataType.DT_ImageFace)) {
                    return s_type.GetField("m_ImageValue", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
                }
                if ((discrVal == global::garvito.ru.RealtimeRecognition.DataType.DT_ImageSeqFood)) {
                    return s_type.GetField("m_ImageSeqValue", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
                }
                if ((discrVal == global::garvito.ru.RealtimeRecognition.DataType.DT_Plate)) {
                    return s_type.GetField("m_WStringValue", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
                }
                return null;
            }
            
            /// <summary>
            /// Returns null, meaning no field backs the default case.
            /// </summary>
            private static System.Reflection.FieldInfo GetDefaultField() {
                return null;
            }
            
            /// <summary>
            /// Always writes m_initalized. Only when it is set does it also write the discriminator
            /// and the single active branch; a default-case discriminator writes no branch value.
            /// The keys match those read by the private constructor below.
            /// </summary>
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                info.AddValue("m_initalized", m_initalized, typeof(bool));
                if (m_initalized) {
                    info.AddValue("m_discriminator", m_discriminator, typeof(global::garvito.ru.RealtimeRecognition.DataType));
                    // Only the branch that matches the discriminator is written. For example, with
                    // DT_Plate only "m_WStringValue" is added, and a leftover m_ImageValue is not.
                    if ((m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_ImageFace)) {
                        info.AddValue("m_ImageValue", m_ImageValue, typeof(global::garvito.ru.RealtimeRecognition.Image));
                    }
                    else if ((m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_ImageSeqFood)) {
                        info.AddValue("m_ImageSeqValue", m_ImageSeqValue, typeof(global::garvito.ru.RealtimeRecognition.Image[]));
                    }
                    else if ((m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_Plate)) {
                        info.AddValue("m_WStringValue", m_WStringValue, typeof(string));
                    }
                }
            }
            
            /// <summary>
            /// Reverses GetObjectData: it reads the flag and, when the flag is set, the
            /// discriminator and then only that branch's key. Other branch fields stay at their
            /// defaults, and an uninitialized value reads no further keys.
            /// </summary>
            private DataValue(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                this.m_initalized = ((bool)(info.GetValue("m_initalized", typeof(bool))));
                if (m_initalized) {
                    this.m_discriminator = ((global::garvito.ru.RealtimeRecognition.DataType)(info.GetValue("m_discriminator", typeof(global::garvito.ru.RealtimeRecognition.DataType))));
                    if ((m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_ImageFace)) {
                        this.m_ImageValue = ((global::garvito.ru.RealtimeRecognition.Image)(info.GetValue("m_ImageValue", typeof(global::garvito.ru.RealtimeRecognition.Image))));
                    }
                    else if ((m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_ImageSeqFood)) {
                        this.m_ImageSeqValue = ((global::garvito.ru.RealtimeRecognition.Image[])(info.GetValue("m_ImageSeqValue", typeof(global::garvito.ru.RealtimeRecognition.Image[]))));
                    }
                    else if ((m_discriminator == global::garvito.ru.RealtimeRecognition.DataType.DT_Plate)) {
                        this.m_WStringValue = ((string)(info.GetValue("m_WStringValue", typeof(string))));
                    }
                }
            }
        }
        
        /// <summary>
        /// Item is an IDL struct of eight fields in order 0 to 7. Its Data member is the DataValue
        /// union, so Data is encoded by that union's rules.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/Item:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct Item : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.Notification.Guid Id;
            
            /// <summary>
            /// ListIds and ListRemoveIds are separate id sequences; this struct does not relate or
            /// check them against each other.
            /// </summary>
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] ListIds;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] ListRemoveIds;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            public string Name;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            public string Description;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
            public global::garvito.ru.RealtimeRecognition.DataValue Data;
            
            /// <summary>
            /// Two sequence attributes, numbered 0 and 1, describe the two levels of the jagged
            /// array, making it a sequence of octet sequences.
            /// </summary>
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(1)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public byte[][] DataVector;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            public string AnyValues;
            
            /// <summary>
            /// Stores each argument as given. The arrays are kept by reference, while the DataValue
            /// is copied as a struct, so later setter calls on the caller's variable do not reach
            /// this Item.
            /// </summary>
            public Item(garvito.ru.Notification.Guid Id, garvito.ru.Notification.Guid[] ListIds, garvito.ru.Notification.Guid[] ListRemoveIds, string Name, string Description, global::garvito.ru.RealtimeRecognition.DataValue Data, byte[][] DataVector, string AnyValues) {
                this.Id = Id;
                this.ListIds = ListIds;
                this.ListRemoveIds = ListRemoveIds;
                this.Name = Name;
                this.Description = Description;
                this.Data = Data;
                this.DataVector = DataVector;
                this.AnyValues = AnyValues;
            }
        }
        
        /// <summary>
        /// List carries a name, a description, a score, two id sequences and a ListType, with order
        /// numbers fixing the wire order and Type last.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/List:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct List : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.Notification.Guid Id;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            public string Name;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            public string Description;
            
            /// <summary>
            /// Score is sent as an IDL double; no range is enforced here.
            /// </summary>
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
            public double Score;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] ItemIds;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] ItemIdsToRemove;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]
            public global::garvito.ru.RealtimeRecognition.ListType Type;
            
            public List(garvito.ru.Notification.Guid Id, string Name, string Description, double Score, garvito.ru.Notification.Guid[] ItemIds, garvito.ru.Notification.Guid[] ItemIdsToRemove, global::garvito.ru.RealtimeRecognition.ListType Type) {
                this.Id = Id;
                this.Name = Name;
                this.Description = Description;
                this.Score = Score;
                this.ItemIds = ItemIds;
                this.ItemIdsToRemove = ItemIdsToRemove;
                this.Type = Type;
            }
        }
        
        /// <summary>
        /// ChangeListResult returns two id sequences, Failed and FailedToRemove; either is null if
        /// the constructor received null.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/ChangeListResult:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct ChangeListResult : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] Failed;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] FailedToRemove;
            
            public ChangeListResult(garvito.ru.Notification.Guid[] Failed, garvito.ru.Notification.Guid[] FailedToRemove) {
                this.Failed = Failed;
                this.FailedToRemove = FailedToRemove;
            }
        }
        
        /// <summary>
        /// ChangeItemResult has the same shape as ChangeListResult, with FailedItems and
        /// FailedDataItems.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/ChangeItemResult:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct ChangeItemResult : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] FailedItems;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] FailedDataItems;
            
            public ChangeItemResult(garvito.ru.Notification.Guid[] FailedItems, garvito.ru.Notification.Guid[] FailedDataItems) {
                this.FailedItems = FailedItems;
                this.FailedDataItems = FailedDataItems;
            }
        }
        
        /// <summary>
        /// RequiredItem pairs one item id with a sequence of image ids.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/RequiredItem:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct RequiredItem : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.Notification.Guid ItemId;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public garvito.ru.Notification.Guid[] ImageIds;
            
            public RequiredItem(garvito.ru.Notification.Guid ItemId, garvito.ru.Notification.Guid[] ImageIds) {
                this.ItemId = ItemId;
                this.ImageIds = ImageIds;
            }
        }
        
        /// <summary>
        /// Event carrying a list id, an action type, a narrow-string object id and a list type,
        /// sent in that order.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/RealtimeRecognizerListChangedEvent:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct RealtimeRecognizerListChangedEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.Notification.Guid ListId;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            public global::garvito.ru.RealtimeRecognition.RealtimeRecognizerListChangeActionType Type;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string ObjectId;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
            public global::garvito.ru.RealtimeRecognition.ListType ListType;
            
            /// <summary>
            /// Copies the four arguments unchanged; ObjectId stays a plain string, while ListId is
            /// a Guid.
            /// </summary>
            public RealtimeRecognizerListChangedEvent(garvito.ru.Notification.Guid ListId, global::garvito.ru.RealtimeRecognition.RealtimeRecognizerListChangeActionType Type, string ObjectId, global::garvito.ru.RealtimeRecognition.ListType ListType) {
                this.ListId = ListId;
                this.Type = Type;
                this.ObjectId = ObjectId;
                this.ListType = ListType;
            }
        }
    }
}
