namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Item of clothing or gear of a person found by the person analytic.
    /// The server sends the number; the string resources name each value as EClothes_ followed by the value name.
    /// </summary>
    public enum EClothes
    {
        EClothesUnknown = 0,
        EClothesHat = 1,
        EClothesGlasses = 2,
        EClothesShortSleeve = 3,
        EClothesLongSleeve = 4,
        EClothesUpperStripe = 5,
        EClothesUpperLogo = 6,
        EClothesUpperPlaid = 7,
        EClothesUpperSplice = 8,
        EClothesLowerStripe = 9,
        EClothesLowerPattern = 10,
        EClothesLongCoat = 11,
        EClothesTrousers = 12,
        EClothesShorts = 13,
        EClothesSkirtAndDress = 14,
        EClothesBoots = 15,
        EClothesHandBag = 16,
        EClothesShoulderBag = 17,
        EClothesBackpack = 18,
    }
}
