/*
 * Loads composite image parts from disk rather than from the resource manager. It returns a copy
 * of each file's bitmap tagged with its path, or null when the file is absent or cannot be read as
 * an image.
 */
using System.Drawing;
using System.IO;

namespace DRAREREX.Framework.UI.Contracts
{
  public class CompositeFileImage : CompositeImage
  {
    #region ctor

    public CompositeFileImage(string name, bool stretch = false) : base(name, stretch)
    {
    }
    #endregion

    #region funcs

    protected override Bitmap GetImage(string name)
    {
      if (File.Exists(name))
      {
        try
        {
          Bitmap image;
          using (Image original = Bitmap.FromFile(name))
          {
            // Copying into a new Bitmap lets the using block dispose the original, which releases
            // the file it was loaded from.
            image = new Bitmap(original);
          }
          image.Tag = name;
          return image;
        }
        catch
        {
          //ignore invalid file data
        }
      }
      return null;
    }
    #endregion
  }
}
