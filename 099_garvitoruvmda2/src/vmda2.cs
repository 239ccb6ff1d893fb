/*
 * Declares CORBA types for the IIOP.NET remoting library: result records (ObjectVals grouped into
 * time Intervals), a user exception that carries a message, integer constant holders for query
 * options, and geometry and constraint structures. Point builds Polyline, Polyline builds the five
 * query structs, and RequestBody stores those queries as a union selected by its EQType
 * discriminator. Struct fields are marshalled in the order of their ExplicitSerializationOrderNr
 * numbers, and each RepositoryID string must match the peer's IDL for the types to map.
 * RequestBody needs a setter or SetDefault call before any getter, or the getter throws.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.CorbaObjRef;
using omg.org.CORBA;
using omg.org.CosNaming;

namespace garvito.ru.vmda2 {

  #region type ObjectVals ---
  
  /// <summary>
  /// Holds one object's Id and four edge coordinates, and Interval carries an array of these.
  /// Nothing here checks that Left is below Right or Top below Bottom, so values arrive exactly as
  /// the sender wrote them.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/ObjectVals:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct ObjectVals : IIdlEntity {
    #region constructor ---

    /// <summary>
    /// Copies each argument into the field of the same name; the parameters shadow the fields,
    /// which is why every assignment needs this.
    /// </summary>
    public ObjectVals
        (System.Int32 Id
        ,System.Double Left
        ,System.Double Top
        ,System.Double Right
        ,System.Double Bottom){
        this.Id = Id;
        this.Left = Left;
        this.Top = Top;
        this.Right = Right;
        this.Bottom = Bottom;
    }
    #endregion
      
    /// <summary>
    /// Order numbers 0 to 4 fix the marshalling order Id, Left, Top, Right, Bottom. Renumbering or
    /// inserting a field changes the layout on the wire and breaks peers using the same repository
    /// ID.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public System.Int32 Id;
    
    [ExplicitSerializationOrderNr(1)]
    public System.Double Left;
    
    [ExplicitSerializationOrderNr(2)]
    public System.Double Top;
    
    [ExplicitSerializationOrderNr(3)]
    public System.Double Right;
    
    [ExplicitSerializationOrderNr(4)]
    public System.Double Bottom;
  } // struct 

  #endregion

  #region type Interval ---
  
  /// <summary>
  /// Groups the objects reported between two times that are given as strings. The time text is not
  /// parsed here, so its format is whatever both peers agree on.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Interval:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct Interval : IIdlEntity {
    #region constructor ---

    public Interval
        (System.String BeginTime
        ,System.String EndTime
        ,ObjectVals[] Objects){
        this.BeginTime = BeginTime;
        this.EndTime = EndTime;
        // The array is stored by reference, not copied, so later changes to the caller's array
        // show through this struct.
        this.Objects = Objects;
    }
    #endregion
      
    /// <summary>
    /// WideChar(false) marshals the text as a narrow IDL string, and StringValue keeps it a plain
    /// string rather than a boxed value type; EndTime is treated the same way.
    /// </summary>
    [WideChar(false)]
    [ExplicitSerializationOrderNr(0)]
    [StringValue()]
    public System.String BeginTime;
    
    [WideChar(false)]
    [ExplicitSerializationOrderNr(1)]
    [StringValue()]
    public System.String EndTime;
    
    /// <summary>
    /// Marshalled as an IDL sequence whose element count travels with the data; order number 2
    /// places it after both time strings.
    /// </summary>
    [ExplicitSerializationOrderNr(2)]
    [IdlSequence(0)]
    public ObjectVals[] Objects;
  } // struct 

  #endregion

  #region type XGeneralException ---
  
  /// <summary>
  /// generated out of IDL declaration
  /// </summary>
  [Serializable()]
  [RepositoryID("IDL:garvito.ru/vmda2/XGeneralException:1.0")]
  [ExplicitSerializationOrdered]
  public class XGeneralException : AbstractUserException, IIdlEntity {
    /// <summary>
    /// Lets the base exception write its own state first, then adds sMessage under the key
    /// "sMessage". The deserialization constructor reads that same key, so the two strings must
    /// stay identical.
    /// </summary>
    public override void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){
        base.GetObjectData(info, context);
        info.AddValue("sMessage", this.sMessage, typeof(System.String));   
    }

    ///<summary>
    /// Deserialisation constructor, called by .net deserialisation
    /// </summary>
    protected XGeneralException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context){
        // Casts the stored value back to string; a null message written by GetObjectData comes
        // back as null.
        this.sMessage = (System.String)info.GetValue("sMessage", typeof(System.String));   
    }


    #region constructors ---

    /// <summary>
    /// Leaves sMessage null; the message is set through the public field after construction.
    /// </summary>
    public XGeneralException
        (){
    }


    #endregion
    
    #region fields ---
    
    /// <summary>
    /// The only field this exception marshals, sent as a narrow string at order number 0.
    /// </summary>
    [WideChar(false)]
    [StringValue()]
    [ExplicitSerializationOrderNr(0)]
    public System.String sMessage;
    #endregion
  } // exception XGeneralException
  
  #endregion

}

namespace garvito.ru.vmda2.Queries {

  #region type Category_Face ---
  
  /// <summary>
  /// Holds a single integer constant, and the private constructor prevents instances, so code reads
  /// Category_Face.ConstVal directly. The four Category constants are 1, 2, 4 and 8, distinct
  /// powers of two, so OR-ing any subset gives a distinct value, for example 1 | 8 = 9.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Category_Face:1.0")]
  public sealed class Category_Face : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 1;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Category_Face() {}
    #endregion
    
  } // class Category_Face
  #endregion

  #region type Category_Human ---
  
  /// <summary>
  /// Category value 2. Because it is const, it is copied into calling code at compile time, so
  /// changing it requires callers to be rebuilt as well.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Category_Human:1.0")]
  public sealed class Category_Human : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 2;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Category_Human() {}
    #endregion
    
  } // class Category_Human
  #endregion

  #region type Category_Group ---
  
  /// <summary>
  /// Category value 4. Constraints.Categories is an int array, and nothing in this code checks its
  /// entries against these constants.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Category_Group:1.0")]
  public sealed class Category_Group : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 4;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Category_Group() {}
    #endregion
    
  } // class Category_Group
  #endregion

  #region type Category_Vehicle ---
  
  /// <summary>
  /// Category value 8, the highest of the four powers of two.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Category_Vehicle:1.0")]
  public sealed class Category_Vehicle : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 8;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Category_Vehicle() {}
    #endregion
    
  } // class Category_Vehicle
  #endregion

  #region type Behaviour_Moving ---
  
  /// <summary>
  /// Behaviour constants restart at 1, so the same integer means different things in different
  /// groups. For example, 1 is both Behaviour_Moving and Category_Face, and only the field that
  /// holds the value tells them apart.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Behaviour_Moving:1.0")]
  public sealed class Behaviour_Moving : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 1;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Behaviour_Moving() {}
    #endregion
    
  } // class Behaviour_Moving
  #endregion

  #region type Behaviour_Abandoned ---
  
  /// <summary>
  /// Behaviour value 2; with Moving at 1, these two are also distinct single bits.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Behaviour_Abandoned:1.0")]
  public sealed class Behaviour_Abandoned : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 2;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Behaviour_Abandoned() {}
    #endregion
    
  } // class Behaviour_Abandoned
  #endregion

  #region type Direction_Left ---
  
  /// <summary>
  /// Direction constants run 1 to 8 consecutively rather than as powers of two, so OR-ing them
  /// clashes: 1 | 2 gives 3, which equals Direction_Up. Constraints holds Directions as an int
  /// array.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Direction_Left:1.0")]
  public sealed class Direction_Left : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 1;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Direction_Left() {}
    #endregion
    
  } // class Direction_Left
  #endregion

  #region type Direction_Right ---
  
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Direction_Right:1.0")]
  public sealed class Direction_Right : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 2;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Direction_Right() {}
    #endregion
    
  } // class Direction_Right
  #endregion

  #region type Direction_Up ---
  
  /// <summary>
  /// The four straight directions take 1 to 4.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Direction_Up:1.0")]
  public sealed class Direction_Up : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 3;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Direction_Up() {}
    #endregion
    
  } // class Direction_Up
  #endregion

  #region type Direction_Down ---
  
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Direction_Down:1.0")]
  public sealed class Direction_Down : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 4;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Direction_Down() {}
    #endregion
    
  } // class Direction_Down
  #endregion

  #region type Direction_LeftUp ---
  
  /// <summary>
  /// The diagonal directions take 5 to 8, after the four straight ones.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Direction_LeftUp:1.0")]
  public sealed class Direction_LeftUp : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 5;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Direction_LeftUp() {}
    #endregion
    
  } // class Direction_LeftUp
  #endregion

  #region type Direction_LeftDown ---
  
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Direction_LeftDown:1.0")]
  public sealed class Direction_LeftDown : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 6;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Direction_LeftDown() {}
    #endregion
    
  } // class Direction_LeftDown
  #endregion

  #region type Direction_RightUp ---
  
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Direction_RightUp:1.0")]
  public sealed class Direction_RightUp : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 7;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Direction_RightUp() {}
    #endregion
    
  } // class Direction_RightUp
  #endregion

  #region type Direction_RightDown ---
  
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Direction_RightDown:1.0")]
  public sealed class Direction_RightDown : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 8;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private Direction_RightDown() {}
    #endregion
    
  } // class Direction_RightDown
  #endregion

  #region type EnterExit_Enter ---
  
  /// <summary>
  /// EnterExit constants are 1 and 2. Constraints.EnterExit is a single int, not an array like
  /// Categories or Directions.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/EnterExit_Enter:1.0")]
  public sealed class EnterExit_Enter : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 1;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private EnterExit_Enter() {}
    #endregion
    
  } // class EnterExit_Enter
  #endregion

  #region type EnterExit_Exit ---
  
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/EnterExit_Exit:1.0")]
  public sealed class EnterExit_Exit : IIdlEntity {
    
    /// <summary>
    /// const-value as member of the class
    /// </summary>
    public const System.Int32 ConstVal = 2;
    
    #region constructors ---
    
    /// <summary>
    /// private because const-class
    /// </summary>
    private EnterExit_Exit() {}
    #endregion
    
  } // class EnterExit_Exit
  #endregion

  #region type Point ---
  
  /// <summary>
  /// A plain pair of doubles; Polyline builds its vertex list from these.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Point:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct Point : IIdlEntity {
    #region constructor ---

    public Point
        (System.Double X
        ,System.Double Y){
        this.X = X;
        this.Y = Y;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public System.Double X;
    
    [ExplicitSerializationOrderNr(1)]
    public System.Double Y;
  } // struct 

  #endregion

  #region type ObjectSize ---
  
  /// <summary>
  /// A Width and Height pair. Constraints uses one for MinSize and one for MaxSize, and nothing
  /// here requires the minimum to be the smaller.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/ObjectSize:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct ObjectSize : IIdlEntity {
    #region constructor ---

    public ObjectSize
        (System.Double Width
        ,System.Double Height){
        this.Width = Width;
        this.Height = Height;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public System.Double Width;
    
    [ExplicitSerializationOrderNr(1)]
    public System.Double Height;
  } // struct 

  #endregion

  #region type ValueRange ---
  
  /// <summary>
  /// Min and Max bound a range of doubles. The struct does not order them, so a Min greater than
  /// Max is marshalled unchanged.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/ValueRange:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct ValueRange : IIdlEntity {
    #region constructor ---

    public ValueRange
        (System.Double Min
        ,System.Double Max){
        this.Min = Min;
        this.Max = Max;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public System.Double Min;
    
    [ExplicitSerializationOrderNr(1)]
    public System.Double Max;
  } // struct 

  #endregion

  #region type HSVColorRange ---
  
  /// <summary>
  /// Three ValueRange values in hue, saturation, value order. As structs, they are copied by value
  /// into the fields, so later edits to the arguments do not reach this instance.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/HSVColorRange:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct HSVColorRange : IIdlEntity {
    #region constructor ---

    public HSVColorRange
        (Queries.ValueRange Hue
        ,Queries.ValueRange Saturation
        ,Queries.ValueRange Value){
        this.Hue = Hue;
        this.Saturation = Saturation;
        this.Value = Value;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public Queries.ValueRange Hue;
    
    [ExplicitSerializationOrderNr(1)]
    public Queries.ValueRange Saturation;
    
    [ExplicitSerializationOrderNr(2)]
    public Queries.ValueRange Value;
  } // struct 

  #endregion

  #region type Polyline ---
  
  /// <summary>
  /// MotionInArea, LineCrossing, Loitering, MultipleObjects and MoveFromAreaToArea all use this
  /// type for their geometry. Nothing here requires a minimum vertex count or a closed shape.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Polyline:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct Polyline : IIdlEntity {
    #region constructor ---

    public Polyline
        (Queries.Point[] Vertices){
        // Stores the caller's array by reference, so mutating that array afterwards changes this
        // Polyline.
        this.Vertices = Vertices;
    }
    #endregion
      
    /// <summary>
    /// Sent as an IDL sequence, so the vertex count goes with the vertices.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    [IdlSequence(0)]
    public Queries.Point[] Vertices;
  } // struct 

  #endregion

  #region type Constraints ---
  
  /// <summary>
  /// Groups filter settings, marshalled in order numbers 0 to 7: two sizes, a colour range, two int
  /// arrays, one int, another int array and a velocity range.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Constraints:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct Constraints : IIdlEntity {
    #region constructor ---

    public Constraints
        (Queries.ObjectSize MinSize
        ,Queries.ObjectSize MaxSize
        ,Queries.HSVColorRange Color
        ,System.Int32[] Categories
        ,System.Int32[] Behaviour
        ,System.Int32 EnterExit
        ,System.Int32[] Directions
        ,Queries.ValueRange Velocity){
        this.MinSize = MinSize;
        this.MaxSize = MaxSize;
        this.Color = Color;
        // Categories, Behaviour and Directions are stored by reference, so the caller's arrays
        // stay shared with this struct.
        this.Categories = Categories;
        this.Behaviour = Behaviour;
        this.EnterExit = EnterExit;
        this.Directions = Directions;
        this.Velocity = Velocity;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public Queries.ObjectSize MinSize;
    
    [ExplicitSerializationOrderNr(1)]
    public Queries.ObjectSize MaxSize;
    
    [ExplicitSerializationOrderNr(2)]
    public Queries.HSVColorRange Color;
    
    [ExplicitSerializationOrderNr(3)]
    [IdlSequence(0)]
    public System.Int32[] Categories;
    
    [ExplicitSerializationOrderNr(4)]
    [IdlSequence(0)]
    public System.Int32[] Behaviour;
    
    /// <summary>
    /// Sits between Behaviour and Directions in wire order, and is a single int unlike the arrays
    /// around it.
    /// </summary>
    [ExplicitSerializationOrderNr(5)]
    public System.Int32 EnterExit;
    
    [ExplicitSerializationOrderNr(6)]
    [IdlSequence(0)]
    public System.Int32[] Directions;
    
    [ExplicitSerializationOrderNr(7)]
    public Queries.ValueRange Velocity;
  } // struct 

  #endregion

  #region type MotionInArea ---
  
  /// <summary>
  /// Query payload with one Polyline area; RequestBody holds it when the discriminator is
  /// EQ_MotionInArea.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/MotionInArea:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct MotionInArea : IIdlEntity {
    #region constructor ---

    public MotionInArea
        (Queries.Polyline Area){
        this.Area = Area;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public Queries.Polyline Area;
  } // struct 

  #endregion

  #region type LineCrossing ---
  
  /// <summary>
  /// Pairs a polyline with an ECrossDirection value; RequestBody holds it under EQ_LineCrossing.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/LineCrossing:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct LineCrossing : IIdlEntity {
    #region constructor ---

    public LineCrossing
        (Queries.Polyline Line
        ,ECrossDirection Direction){
        this.Line = Line;
        this.Direction = Direction;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public Queries.Polyline Line;
    
    [ExplicitSerializationOrderNr(1)]
    public ECrossDirection Direction;
  } // struct 

  #endregion

  #region type Loitering ---
  
  /// <summary>
  /// An area plus an integer Duration, marshalled in that order; RequestBody holds it under
  /// EQ_Loitering.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/Loitering:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct Loitering : IIdlEntity {
    #region constructor ---

    public Loitering
        (Queries.Polyline Area
        ,System.Int32 Duration){
        this.Area = Area;
        this.Duration = Duration;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public Queries.Polyline Area;
    
    [ExplicitSerializationOrderNr(1)]
    public System.Int32 Duration;
  } // struct 

  #endregion

  #region type MultipleObjects ---
  
  /// <summary>
  /// Has the same single Area field as MotionInArea but its own repository ID, so the two remain
  /// distinct IDL types. RequestBody holds it under EQ_MultipleObjects.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/MultipleObjects:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct MultipleObjects : IIdlEntity {
    #region constructor ---

    public MultipleObjects
        (Queries.Polyline Area){
        this.Area = Area;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public Queries.Polyline Area;
  } // struct 

  #endregion

  #region type MoveFromAreaToArea ---
  
  /// <summary>
  /// Two polylines, with Departure marshalled before Destination; RequestBody holds it under
  /// EQ_MoveFromAreaToArea.
  /// </summary>
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/MoveFromAreaToArea:1.0")]
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  public struct MoveFromAreaToArea : IIdlEntity {
    #region constructor ---

    public MoveFromAreaToArea
        (Queries.Polyline Departure
        ,Queries.Polyline Destination){
        this.Departure = Departure;
        this.Destination = Destination;
    }
    #endregion
      
    [ExplicitSerializationOrderNr(0)]
    public Queries.Polyline Departure;
    
    [ExplicitSerializationOrderNr(1)]
    public Queries.Polyline Destination;
  } // struct 

  #endregion

  #region type RequestBody ---

  /// <summary>
  /// An IDL union in which the EQType discriminator chooses which of five private member fields is
  /// valid. Each setter writes its field, sets the discriminator and marks the union initialised.
  /// Each getter throws BAD_OPERATION unless the union is initialised and the discriminator
  /// matches. Setting a new member does not clear the previous member's field, but getters and
  /// serialization no longer reach it.
  /// </summary>
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryID("IDL:garvito.ru/vmda2/Queries/RequestBody:1.0")]
  [IdlUnion]
  public struct RequestBody : IIdlEntity, System.Runtime.Serialization.ISerializable {
    
    /// <summary>
    /// False for default(RequestBody), because a bool field starts false; it becomes true after any
    /// setter or SetDefault.
    /// </summary>
    public bool IsInitalized {
        get { return m_initalized; }
    }

    /// <summary>
    /// public help-field containing the .net-type in source
    /// </summary>
    public static System.Type s_type = typeof(RequestBody);
    #region accessor-methods ---

    #region discriminator-accessor

    /// <summary>
    /// Holds the default EQType value until a setter runs, so check IsInitalized before relying on
    /// it.
    /// </summary>
    public EQType Discriminator { get {
        return m_discriminator;
    }}
    #endregion
    
    #region discriminator = MotionInAreaData

    /// <summary>
    /// Lists the five EQType values that own a member field. SetDefault, GetFieldForDiscriminator,
    /// GetObjectData and the deserialization constructor each repeat the same five checks, so
    /// adding a member means updating every one of them.
    /// </summary>
    private static System.Object[] GetCoveredDiscrValues (){
      return new System.Object[] {EQType.EQ_MotionInArea
          ,EQType.EQ_LineCrossing
          ,EQType.EQ_Loitering
          ,EQType.EQ_MultipleObjects
          ,EQType.EQ_MoveFromAreaToArea
          };
    }
    
    #region casting-method ---
    
    /// <summary>
    /// Returns a copy of the stored struct, since MotionInArea is a value type; the Vertices array
    /// inside its Polyline is still shared by reference.
    /// </summary>
    public MotionInArea GetMotionInAreaData () {
      // check if it is initialised
      if (m_initalized != true) {
        // Raised for a default union that no setter has touched.
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // check if right discriminator is set
      if (m_discriminator != EQType.EQ_MotionInArea) {
        // Raised when another member is active. For example, after SetLineCrossingData the
        // discriminator is EQ_LineCrossing, so this call fails.
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // return casted val
      return m_MotionInAreaData;
    }
    #endregion
    
    #region setter-general ---
    /// <summary>
    /// None of the three assignments can throw, so their order does not matter; afterwards only
    /// GetMotionInAreaData returns a value.
    /// </summary>
    public void SetMotionInAreaData(MotionInArea val) {
      m_initalized = true;
      m_MotionInAreaData = val;
      m_discriminator = EQType.EQ_MotionInArea;
    }
    
    #endregion
    
    #endregion
    
    #region discriminator = LineCrossingData
    
    #region casting-method ---
    
    /// <summary>
    /// Same two checks as GetMotionInAreaData, tested against EQ_LineCrossing.
    /// </summary>
    public LineCrossing GetLineCrossingData () {
      // check if it is initialised
      if (m_initalized != true) {
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // check if right discriminator is set
      if (m_discriminator != EQType.EQ_LineCrossing) {
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // return casted val
      return m_LineCrossingData;
    }
    #endregion
    
    #region setter-general ---
    /// <summary>
    /// Calling this after SetMotionInAreaData leaves m_MotionInAreaData holding its old value, but
    /// the new discriminator hides that value from every getter.
    /// </summary>
    public void SetLineCrossingData(LineCrossing val) {
      m_initalized = true;
      m_LineCrossingData = val;
      m_discriminator = EQType.EQ_LineCrossing;
    }
    
    #endregion
    
    #endregion
    
    #region discriminator = LoiteringData
    
    #region casting-method ---
    
    /// <summary>
    /// Throws unless SetLoiteringData was the most recent setter called.
    /// </summary>
    public Loitering GetLoiteringData () {
      // check if it is initialised
      if (m_initalized != true) {
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // check if right discriminator is set
      if (m_discriminator != EQType.EQ_Loitering) {
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // return casted val
      return m_LoiteringData;
    }
    #endregion
    
    #region setter-general ---
    /// <summary>
    /// Makes Loitering the active member and overwrites the discriminator set by any earlier call.
    /// </summary>
    public void SetLoiteringData(Loitering val) {
      m_initalized = true;
      m_LoiteringData = val;
      m_discriminator = EQType.EQ_Loitering;
    }
    
    #endregion
    
    #endregion
    
    #region discriminator = MultipleObjectsData
    
    #region casting-method ---
    
    /// <summary>
    /// Throws unless the discriminator is EQ_MultipleObjects.
    /// </summary>
    public MultipleObjects GetMultipleObjectsData () {
      // check if it is initialised
      if (m_initalized != true) {
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // check if right discriminator is set
      if (m_discriminator != EQType.EQ_MultipleObjects) {
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // return casted val
      return m_MultipleObjectsData;
    }
    #endregion
    
    #region setter-general ---
    /// <summary>
    /// Makes MultipleObjects the active member.
    /// </summary>
    public void SetMultipleObjectsData(MultipleObjects val) {
      m_initalized = true;
      m_MultipleObjectsData = val;
      m_discriminator = EQType.EQ_MultipleObjects;
    }
    
    #endregion
    
    #endregion
    
    #region discriminator = MoveFromAreaToAreaData
    
    #region casting-method ---
    
    /// <summary>
    /// Throws unless the discriminator is EQ_MoveFromAreaToArea; the copy returned shares both
    /// polylines' vertex arrays.
    /// </summary>
    public MoveFromAreaToArea GetMoveFromAreaToAreaData () {
      // check if it is initialised
      if (m_initalized != true) {
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // check if right discriminator is set
      if (m_discriminator != EQType.EQ_MoveFromAreaToArea) {
        throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      // return casted val
      return m_MoveFromAreaToAreaData;
    }
    #endregion
    
    #region setter-general ---
    /// <summary>
    /// Makes MoveFromAreaToArea the active member.
    /// </summary>
    public void SetMoveFromAreaToAreaData(MoveFromAreaToArea val) {
      m_initalized = true;
      m_MoveFromAreaToAreaData = val;
      m_discriminator = EQType.EQ_MoveFromAreaToArea;
    }
    
    #endregion
    
    #endregion
    
    #region default setter ---
    
    /// <summary>
    /// Selects a discriminator value that has no member field, so the union carries no data to
    /// read. Passing any of the five covered values raises BAD_PARAM, because those values must
    /// come with their data through the matching setter.
    /// </summary>
    public void SetDefault(EQType discrVal) {
      m_initalized = true;
      m_discriminator = discrVal;
      if (m_discriminator == EQType.EQ_MotionInArea
       || m_discriminator == EQType.EQ_LineCrossing
       || m_discriminator == EQType.EQ_Loitering
       || m_discriminator == EQType.EQ_MultipleObjects
       || m_discriminator == EQType.EQ_MoveFromAreaToArea
      ) {
        // value is covered by a member -> raise exception
        throw new BAD_PARAM (34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
    }    

    #endregion
    
    #region ref-accessors for stream-based impl ---
    
    /// <summary>
    /// Maps a discriminator to its member field by reflection on s_type, looking up private
    /// instance fields by name. The string literals must match the field names exactly, or GetField
    /// returns null. Any discriminator outside the five covered values also gets null.
    /// </summary>
    private static System.Reflection.FieldInfo GetFieldForDiscriminator(EQType discrVal) {
      if (discrVal == EQType.EQ_MotionInArea) {
        return s_type.GetField("m_MotionInAreaData", BindingFlags.NonPublic | BindingFlags.Instance);
      } else
      if (discrVal == EQType.EQ_LineCrossing) {
        return s_type.GetField("m_LineCrossingData", BindingFlags.NonPublic | BindingFlags.Instance);
      } else
      if (discrVal == EQType.EQ_Loitering) {
        return s_type.GetField("m_LoiteringData", BindingFlags.NonPublic | BindingFlags.Instance);
      } else
      if (discrVal == EQType.EQ_MultipleObjects) {
        return s_type.GetField("m_MultipleObjectsData", BindingFlags.NonPublic | BindingFlags.Instance);
      } else
      if (discrVal == EQType.EQ_MoveFromAreaToArea) {
        return s_type.GetField("m_MoveFromAreaToAreaData", BindingFlags.NonPublic | BindingFlags.Instance);
      }
    
      return null;
    }
    
    /// <summary>
    /// Returns null because the union has no default member field, so values chosen through
    /// SetDefault carry no data.
    /// </summary>
    private static System.Reflection.FieldInfo GetDefaultField() {      
        return null;
    }
    
    #endregion
    #endregion
    #region serialization support

    /// <summary>
    /// Writes m_initalized first, then the discriminator and active member only when initialised.
    /// For example, an initialised Loitering union yields three entries: m_initalized,
    /// m_discriminator and m_LoiteringData. A discriminator set by SetDefault writes no member
    /// entry.
    /// </summary>
    public void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){
      info.AddValue("m_initalized", this.m_initalized, typeof(bool));
      if (m_initalized) {
        info.AddValue("m_discriminator", this.m_discriminator, typeof(EQType));
        if (m_discriminator == EQType.EQ_MotionInArea ) {
          info.AddValue("m_MotionInAreaData", this.m_MotionInAreaData, typeof(MotionInArea));
        } else
        if (m_discriminator == EQType.EQ_LineCrossing ) {
          info.AddValue("m_LineCrossingData", this.m_LineCrossingData, typeof(LineCrossing));
        } else
        if (m_discriminator == EQType.EQ_Loitering ) {
          info.AddValue("m_LoiteringData", this.m_LoiteringData, typeof(Loitering));
        } else
        if (m_discriminator == EQType.EQ_MultipleObjects ) {
          info.AddValue("m_MultipleObjectsData", this.m_MultipleObjectsData, typeof(MultipleObjects));
        } else
        if (m_discriminator == EQType.EQ_MoveFromAreaToArea ) {
          info.AddValue("m_MoveFromAreaToAreaData", this.m_MoveFromAreaToAreaData, typeof(MoveFromAreaToArea));
        } 
      }
    }
    
    ///<summary> 
    /// Deserialisation constructor, called by .net deserialisation
    /// </summary>   
    private RequestBody (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : this() {
      // Reads entries under the same keys that GetObjectData wrote. The this() call zeroes every
      // field, which a struct constructor needs before it can return, and leaves inactive members
      // at their defaults.
      m_initalized = (bool)info.GetValue("m_initalized", typeof(bool));
      if (m_initalized) {
        // The cast matches the type passed to AddValue; the matching branch below then restores
        // only the active member.
        m_discriminator = (EQType)info.GetValue("m_discriminator", typeof(EQType));
        if (m_discriminator == EQType.EQ_MotionInArea) {
          m_MotionInAreaData = (MotionInArea)info.GetValue("m_MotionInAreaData", typeof(MotionInArea));
        } else
        if (m_discriminator == EQType.EQ_LineCrossing) {
          m_LineCrossingData = (LineCrossing)info.GetValue("m_LineCrossingData", typeof(LineCrossing));
        } else
        if (m_discriminator == EQType.EQ_Loitering) {
          m_LoiteringData = (Loitering)info.GetValue("m_LoiteringData", typeof(Loitering));
        } else
        if (m_discriminator == EQType.EQ_MultipleObjects) {
          m_MultipleObjectsData = (MultipleObjects)info.GetValue("m_MultipleObjectsData", typeof(MultipleObjects));
        } else
        if (m_discriminator == EQType.EQ_MoveFromAreaToArea) {
          m_MoveFromAreaToAreaData = (MoveFromAreaToArea)info.GetValue("m_MoveFromAreaToAreaData", typeof(MoveFromAreaToArea));
        } 
      }
    }
    #endregion
    #region fields ---
        
    /// <summary>
    /// Guards every getter; without it, a default struct would look like it held whichever EQType
    /// value is zero.
    /// </summary>
    private bool m_initalized;
    #region discriminator = MotionInAreaData ---
    
    /// <summary>
    /// Selects which member field below is valid; every setter and SetDefault writes it.
    /// </summary>
    private EQType m_discriminator;
    /// <summary>
    /// Each member field keeps its last value until overwritten, even after another member becomes
    /// active.
    /// </summary>
    private MotionInArea m_MotionInAreaData;
    #endregion

    #region discriminator = LineCrossingData ---

    private LineCrossing m_LineCrossingData;
    #endregion

    #region discriminator = LoiteringData ---

    private Loitering m_LoiteringData;
    #endregion

    #region discriminator = MultipleObjectsData ---

    private MultipleObjects m_MultipleObjectsData;
    #endregion

    #region discriminator = MoveFromAreaToAreaData ---

    private MoveFromAreaToArea m_MoveFromAreaToAreaData;
    #endregion

    #endregion
  } // valuetype RequestBody
  #endregion

}
