using System;
namespace PelneZa.Controls
{
    /// <summary>
    /// Checks for invalid values via Verify.IsTrue.  An exception is thrown
    /// whenever the parameter evaluates to false so that a developer can find
    /// and resolve errors early in their development process.
    /// </summary>
    public abstract class Verify
    {
        /// <summary>
        /// Verify that the value is true. 
        /// </summary>
        /// <param name="value">Boolean to check, should evaluate to true.</param>
        /// <exception cref="InvalidOperationException">Thrown if value is false.</exception>
        public static void IsTrue(bool value)
        {
            // Delegates to the overload below with no specific message.
            Verify.IsTrue(value, String.Empty);
        }
        /// <summary>
        /// Verify that the value is true. 
        /// </summary>
        /// <param name="value">Boolean to check, should evaluate to true.</param>
        /// <param name="msg">A specific message to include in the exception if thrown.</param>
        /// <exception cref="InvalidOperationException">Thrown if value is false.</exception>
        public static void IsTrue(bool value, string msg)
        {
            // The class is abstract with only static members, so it is called through the type.
            // msg goes into the exception as given.
            if (!value)
                throw new InvalidOperationException(msg);
        }
    }
}
