// Stand-in for the Unity SQLite asset's SqliteDatabase, handed on to Microsoft.Data.Sqlite. A name
// opens that file in Application.persistentDataPath (a full path is used as it is). One connection
// a SqliteDatabase, so BEGIN and COMMIT sent through the same object make one transaction.
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
    readonly SqliteConnection connection;

    public SqliteDatabase(string name)
    {
        connection = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, name) + ";Pooling=False");
    }

    /// <summary>
    /// Runs the SQL as given. Rows come in a DataTable: INTEGER as int, REAL as double, TEXT as
    /// string, NULL as null.
    /// </summary>
    public DataTable ExecuteQuery(string query)
    {
        if (connection.State != System.Data.ConnectionState.Open) connection.Open();
        DataTable table = new DataTable();
        using (SqliteCommand command = connection.CreateCommand())
        {
            command.CommandText = query;
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount == 0 || table.Columns.Count > 0) continue;
                    for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i));
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            object v = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            values[i] = v is long ? (object)Convert.ToInt32(v) : v;
                        }
                        table.AddRow(values);
                    }
                } while (reader.NextResult());
            }
        }
        return table;
    }
}
