using System;
using System.Configuration;
using System.Data;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MySql.Data.MySqlClient;

namespace CustomClass
{
    /// <summary>
    /// Shared module of the import forms: message title, cell conversions and stored procedure calls.
    /// </summary>
    public static class CustomModule
    {
        public static string AppMsg = "Import / Export";

        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["IE"].ConnectionString; }
        }

        /// <summary>
        /// The text of a cell, "" for null or DBNull.
        /// </summary>
        public static string NullOK(object value)
        {
            return Information.IsNothing(value) || Information.IsDBNull(value) ? "" : Conversions.ToString(value);
        }

        /// <summary>
        /// A cell as a number rounded to the given decimals; 0 where the cell holds no number.
        /// </summary>
        public static double ToDouble(object value, int decimals)
        {
            return Math.Round(Information.IsNumeric(value) ? Conversions.ToDouble(value) : 0, decimals);
        }

        /// <summary>
        /// Calls a stored procedure with the values as its parameters, in order, and returns one
        /// table per result set.
        /// </summary>
        public static DataSet GetProcedure(string name, object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand command = new MySqlCommand("CALL " + name + "(" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")", connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                DataSet result = new DataSet();
                new MySqlDataAdapter(command).Fill(result);
                return result;
            }
        }
    }
}
