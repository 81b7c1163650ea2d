/*
 * Runs one session against one controller. It opens an Ethernet connection from the two arguments
 * and stops with exit code 1 unless that call returns LH_SUCCEED. It then sets the mode and output
 * current of channel 1, reads back current, temperature, alarm and version, and destroys the
 * connection. After the connect step, each driver result code is printed but not checked.
 */
using System;
using System.Text;
using LHController_IDC_CS;

namespace Example
{
    /// <summary>
    /// Connects to a controller at the address and port given as arguments, drives channel 1 at
    /// 200 mA and reads back its state.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Example <controller IP address> <port>");
                return 2;
            }
            LHController_IDC controller = new LHController_IDC();
            // int.Parse throws on a non-numeric port, so a bad second argument ends the program
            // with an exception instead of exit code 2.
            int result = controller.CreateEtheConnectionByIP(args[0], int.Parse(args[1]));
            Console.WriteLine("CreateEtheConnectionByIP: " + result);
            if (result != LHController_IDC.LH_SUCCEED)
            {
                return 1;
            }

            Console.WriteLine("CurrentConstantVoltageMode: " + controller.CurrentConstantVoltageMode(1, 1));   //1恒流
            Console.WriteLine("SetTheOutputCurrentON: " + controller.SetTheOutputCurrentON(1, 200));

            int current = 0;
            result = controller.ReadCurrent(1, ref current);
            Console.WriteLine("ReadCurrent: " + result + ", " + current + " mA");

            int temperature = 0;
            result = controller.Redtemperature(ref temperature);
            Console.WriteLine("Redtemperature: " + result + ", " + temperature);

            StringBuilder alarm = new StringBuilder(16);    //Capacity: 15 characters plus NUL
            result = controller.Readalarm(alarm);
            Console.WriteLine("Readalarm: " + result + ", " + alarm);

            // Sized like the alarm buffer, because Readversion writes its text into the builder
            // passed in.
            StringBuilder version = new StringBuilder(16);
            result = controller.Readversion(version);
            Console.WriteLine("Readversion: " + result + ", " + version);

            Console.WriteLine("DestroyEtheConnection: " + controller.DestroyEtheConnection());
            return 0;
        }
    }
}
