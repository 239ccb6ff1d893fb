namespace DRAREREX.Framework.UI.OEM
{
   /// <summary>
   /// Represents optionall value. Similar to nullable but with built up op support
   /// </summary>
   public class OemValue<T>
   {
      /// <summary>
      /// Used only when _isDefault is false. A custom value may itself be null or default(T).
      /// </summary>
      T _customValue;
      bool _isDefault;

      OemValue(bool isDefault, T customValue)
      {
         _isDefault = isDefault;
         _customValue = customValue;
      }

      /// <summary>
      /// Value not set. Use default instead.
      /// </summary>
      public static OemValue<T> UseDefaultValue => new OemValue<T>(true, default(T));
      /// <summary>
      /// Set custom value
      /// </summary>
      public static OemValue<T> WithCustomValue(T customValue)
      {
         // A custom value is kept even when it equals default(T), so it stays apart from
         // UseDefaultValue.
         return new OemValue<T>(false, customValue);
      }
      /// <summary>
      /// Return custom value or defaults is its not set
      /// </summary>
      /// <param name="defaultValue">Default value that is used if *this* is represents default value</param>
      public T WhereDefaultValue(T defaultValue)
      {
         // For example, UseDefaultValue gives 5 for WhereDefaultValue(5), while WithCustomValue(0)
         // gives 0.
         return _isDefault ? defaultValue : _customValue;
      }
   }
}
