/*
 * Generic array helpers: Add appends one array to another and returns the combined array, and
 * Split copies a sub-range into a new array of the requested length, printing diagnostics to the
 * console instead of throwing when the copy fails.
 */
using System;

namespace Kernel.Helpers
{

    public static class ArrayExtensions
    {
        public static T[] Add<T>(this T[] buffer, T[] bytesToAdd)
        {
            int length = buffer.Length;
            Array.Resize<T>(ref buffer, buffer.Length + bytesToAdd.Length);
            bytesToAdd.CopyTo(buffer, length);
            return buffer;
        }

        public static T[] Split<T>(this T[] buffer, int indexStart, int length)
        {
            T[] destinationArray = new T[length];
            try
            {
                Array.Copy(buffer, indexStart, destinationArray, 0, length);
            }
            catch (Exception ex)
            {
                Console.WriteLine("An expcetion was thrown while splitting the package");
                Console.WriteLine(">> Buffer");
                Console.WriteLine(">> Buffer Size = {0}", buffer.Length);
                Console.WriteLine(">> Start Index = {0}", indexStart);
                Console.WriteLine(">> Length = {0}", length);
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
            // After a failed copy the returned array may still hold default values for the
            // elements not copied.
            return destinationArray;
        }
    }
}
