/*
 * Prints a banner line, then creates a DataOT and calls CargarInfoExcel on it.
 */
using System;
using ClosedXML.Excel;

class Program {

    static void Main(string[] args) {

        Console.WriteLine("BRILATIX");



        RPTOT.DataOT dataOT = new RPTOT.DataOT();
        dataOT.CargarInfoExcel();

    }

}
