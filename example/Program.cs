// Plays the COM client's part: creates KNmRcoti by its ProgId, as CreateObject would, and logs in.
// Usage: Example.exe HOST PORT USER PASSWORD
using System;
using KNmRcotiBD;
using Microsoft.VisualBasic;

public static class Program
{
    public static void Main(string[] args)
    {
        KNmRcoti server = (KNmRcoti)Interaction.CreateObject("KNmRcotiBD.KNmRcoti");
        server.Set_Appserver(args[0], args[1]);
        object dataOut;
        string error;
        int result = server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
        Console.WriteLine("ProgramLogin: " + result + (result == 0 ? "" : " " + error));
        if (result == 0)
        {
            Console.WriteLine("AS_GetProviderNames: " + string.Join(", ", (object[])server.AS_GetProviderNames()));
            Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());
        }
        server.Dispose();
    }
}
