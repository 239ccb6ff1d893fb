/*
 * ICmdAction is a command that reports success from Exec; MoveCmd holds a directory and a file
 * mask, and counts as no move when either is null or empty.
 */
namespace DRAREREX.Application.LogRotateService
{
    public interface ICmdAction
    {
        bool Exec();
    }

    public class MoveCmd : Cmd
    {
        public string dir;
        public string mask;

        public static MoveCmd NoMovement
        {
            //can't be static because of XmlSerializer.
            get { return new MoveCmd(); }
        }

        //used by XmlSerializer.
        public bool IsNoMovement
        {
            get { return string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(mask); }
        }
    }
}
