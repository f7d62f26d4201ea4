/*
 * Joins the arguments into one line of hex bytes and parses it as a single message. It prints the
 * message's type name, its text if it is a TextMessage, and its bytes written back as uppercase
 * two-digit hex.
 */
using System;
using System.Linq;
using TaltaTra.Message;

namespace Example
{
    /// <summary>
    /// 16進数で与えられた一つのメッセージを読み、その種類と文字列と書き戻したバイト列を表示する例
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            BinaryMessage binary;
            try
            {
                binary = new BinaryMessage(0, string.Join(" ", args));
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
                // Bad hex or an unparsable message prints the exception's message and exits with
                // code 1.
                return 1;
            }
            Message message = Message.Parse(binary.Source);
            Console.WriteLine(message.GetType().Name);
            var text = message as TextMessage;
            if (text != null) Console.WriteLine(text.Text);
            Console.WriteLine(string.Join(" ", message.Source.Select(b => b.ToString("X2"))));
            return 0;
        }
    }
}
