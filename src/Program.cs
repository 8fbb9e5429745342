using System;
using System.Linq;
using DollmasJuvenileResearch.Control;
using DollmasJuvenileResearch.Exceptions;

namespace DollmasJuvenileResearch
{
    /// <summary>
    /// Lists the junior dolls of the running game, one tab-separated line each, and lists them again
    /// for every line read from standard input until it ends.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            var reader = new DollsDataReader();
            var properties = typeof(Model.Doll).GetProperties();
            do
            {
                try
                {
                    var dolls = reader.GetJuniorDolls();
                    Console.WriteLine(string.Join("\t", properties.Select(p => p.Name)));
                    foreach (var doll in dolls)
                    {
                        Console.WriteLine(string.Join("\t", properties.Select(p => p.GetValue(doll))));
                    }
                }
                catch (DollmasJuvenileResearchException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            while (Console.ReadLine() != null);
        }
    }
}
