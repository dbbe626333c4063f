/*
 * Holds three sign-in values with null or 0 defaults; nothing here reads or checks them.
 */
namespace PelneZa
{
    public class ExceptionSigninData
    {

        //hint
        //verify 0
        //ticket

        public string hint { get; set; } = null;

        public int verify { get; set; } = 0;

        public string ticket { get; set; } = null;

        public ExceptionSigninData()
        {
        }
    }

}
