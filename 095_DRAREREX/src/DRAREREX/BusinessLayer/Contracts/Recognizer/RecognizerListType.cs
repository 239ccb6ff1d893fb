namespace DRAREREX.BusinessLayer.Contracts.Recognizer
{
    public enum RecognizerListType
    {
        Any = 0,

        Face = 1,
        Lpr = 2,
        Food = 3,

        /// <summary>
        /// Unknown is 1000, far from the real kinds, so new kinds can take the numbers after 3.
        /// </summary>
        Unknown = 1000,

        // The names 017's recognizer proxy gives the face and licence-plate lists.
        Faces = Face,
        Plates = Lpr,
    }
}
