using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Connection
{
    /// <summary>
    /// Параметры, описывающие Grpc-канал.
    /// </summary>
    public class GrpcChannelIdentity
    {
        /// <summary>
        /// Тип канала Grpc по его назначению.
        /// </summary>
        public GrpcChannelType Type { get; }

        /// <summary>
        /// Порядковый номер канала. Нумерация начинается с 1.
        /// </summary>
        public int Index { get; }
        
        /// <summary>
        /// Конструктор, заполняющий поля класса.
        /// </summary>
        /// <param name="type">Тип канала Grpc по его назначению.</param>
        /// <param name="index">Порядковый номер канала. Нумерация начинается с 1.</param>
        public GrpcChannelIdentity(GrpcChannelType type, int index)
        {
            Type = type;
            Index = index;
        }

        /// <summary>
        /// Переопределенный Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The type check below already rejects null; this check only returns early.
            if (obj == null)
            {
                return false;
            }

            GrpcChannelIdentity other = obj as GrpcChannelIdentity;
            // Two identities are equal when both the type and the index match, which suits their
            // use as dictionary keys.
            return other != null &&
                   other.Type == Type &&
                   other.Index == Index;
        }

        /// <summary>
        /// Переопределенный GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals, as hash-based collections require.
            return HashCodeUtility.GetHashForObjects(Type, Index);
        }

        /// <summary>
        /// Переопределенный ToString.
        /// </summary>
        public override string ToString()
        {
            // Gives a readable key such as Type#2.
            return $"{Type}#{Index}";
        }
    }
}
