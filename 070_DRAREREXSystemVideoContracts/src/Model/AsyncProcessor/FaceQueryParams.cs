using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.DetectorEventDetails;
using CollectionHelper = DRAREREX.Framework.Utility.CollectionHelper;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Структура содержающая параметры поиска трека лица.
    /// </summary>
    public struct FaceQueryParams
    {
        /// <summary>
        /// Флаг поиска лица.
        /// </summary>
        public bool IsFace { get; set; }

        /// <summary>
        /// Идентификатор лица.
        /// </summary>
        public FaceId FaceId { get; set; }

        /// <summary>
        /// Изображение лица.
        /// </summary>
        public byte[] Image { get; set; }

        /// <summary>
        /// Искомый процент совпадения лица.
        /// </summary>
        public int Similarity { get; set; }

        /// <summary>
        /// Искомая продолжительность контакта лица.
        /// </summary>
        public TimeSpan ContactDuration { get; set; }

        /// <summary>
        /// Искомый пол лица.
        /// </summary>
        public EGender Gender { get; set; }

        /// <summary>
        /// Диапазон искомого возраста лица.
        /// </summary>
        public ValueRange<int> AgeSpan { get; set; }

        /// <summary>
        /// Преобразует в строку с параметрами запроса.
        /// </summary>
        public override string ToString()
        {
            // A null AgeSpan is shown as 0 for both the lower and the upper age, so it looks the
            // same as an explicit 0..0 range.
            return $"FaceId - {FaceId.Id}, FaceIdSource - {FaceId.HostName}, Similarity - {Similarity}," +
                $" ContactDuration - {ContactDuration}, Gender - {Gender}, AgeFrom - {AgeSpan?.Begin ?? 0}, AgeTo - {AgeSpan?.End ?? 0}";
        }


        /// <summary>
        /// Image goes through CollectionHelper.CollectionEquals rather than ==, because == on byte
        /// arrays compares only references. All seven properties must match for two parameter sets
        /// to be equal.
        /// </summary>
        public static bool operator ==(FaceQueryParams left, FaceQueryParams right)
        {
            return left.FaceId == right.FaceId
                   && CollectionHelper.CollectionEquals(left.Image, right.Image)
                   && left.Similarity == right.Similarity
                   && left.IsFace == right.IsFace
                   && left.ContactDuration == right.ContactDuration
                   && left.Gender == right.Gender
                   && left.AgeSpan == right.AgeSpan;
        }

        public static bool operator !=(FaceQueryParams left, FaceQueryParams right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            if (obj is FaceQueryParams)
            {
                var other = (FaceQueryParams)obj;
                return this == other;
            }

            return false;
        }

        /// <summary>
        /// IsFace is left out of the hash, so parameters that differ only in IsFace share a hash
        /// code and count as collisions in hashed collections.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(FaceId, Image, Similarity, ContactDuration, Gender, AgeSpan);
        }
    }
}
