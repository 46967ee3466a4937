/*
 * Keeps one in-memory SQLite connection for the life of the object, and InitGD must run before
 * GetGameData, which reads through it. InitGD opens the connection and calls LoadTable once per
 * entry of tableNames, in array order. Each table is created and filled inside its own
 * transaction. Queries then see only what LoadTable inserted, and OnDestroy disposes the
 * connection, which drops every table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

/// <summary>
/// The game's table database. InitGD builds it in memory from the tab-separated files shipped in
/// Data/ (first line = column names, table name = file name); GetGameData runs a query and gives
/// each row as column name → value (INTEGER columns as long, TEXT columns as string).
/// </summary>
public class VT_GameData : MonoSingleton<VT_GameData>
{
    // 게임 테이블 파일 (Data/테이블명.tsv)
    private readonly string[] tableNames = new string[] { "BasicBlock", "GameText" };

    /// <summary>
    /// Null until InitGD runs, and null again after OnDestroy; while it is set, a further InitGD
    /// call returns at once.
    /// </summary>
    private SqliteConnection _connection;

    public void InitGD()
    {
        // 한 번만 연다 (연결이 닫히면 메모리 DB도 사라짐)
        if (_connection != null)
        {
            return;
        }

        _connection = new SqliteConnection("Data Source=:memory:");
        _connection.Open();

        for (int i = 0; i < tableNames.Length; i++)
        {
            // For "BasicBlock" this reads BaseDirectory/Data/BasicBlock.tsv; a missing file throws
            // from File.ReadAllLines and stops the loop.
            LoadTable(tableNames[i], Path.Combine(System.AppContext.BaseDirectory, "Data", tableNames[i] + ".tsv"));
        }
    }

    public List<Hashtable> GetGameData(string sql)
    {
        List<Hashtable> temp_result = new List<Hashtable>();

        using (SqliteCommand temp_command = _connection.CreateCommand())
        {
            temp_command.CommandText = sql;

            using (SqliteDataReader temp_reader = temp_command.ExecuteReader())
            {
                while (temp_reader.Read())
                {
                    Hashtable temp_row = new Hashtable();
                    for (int i = 0; i < temp_reader.FieldCount; i++)
                    {
                        // Keys are the column names the query returns, aliases included; SQL NULL
                        // is stored as null rather than DBNull.
                        temp_row[temp_reader.GetName(i)] = temp_reader.IsDBNull(i) ? null : temp_reader.GetValue(i);
                    }
                    temp_result.Add(temp_row);
                }
            }
        }

        return temp_result;
    }

    /// <summary>
    /// A column is INTEGER when every value in it is a whole number, otherwise TEXT. Values go in
    /// as parameters.
    /// </summary>
    void LoadTable(string tableName, string path)
    {
        string[] temp_lines = File.ReadAllLines(path);
        string[] temp_columns = temp_lines[0].Split('\t');

        List<string[]> temp_rows = new List<string[]>();
        for (int i = 1; i < temp_lines.Length; i++)
        {
            // Blank or whitespace-only lines are skipped, and the error message's i + 1 is the
            // 1-based line in the file.
            if (temp_lines[i].Trim().Length == 0)
            {
                continue;
            }

            string[] temp_values = temp_lines[i].Split('\t');
            // With a three-column header, a line "1\t2" throws here, reporting 2 values for 3
            // columns.
            if (temp_values.Length != temp_columns.Length)
            {
                throw new InvalidDataException(string.Format("{0} line {1}: {2} values for {3} columns", path, i + 1, temp_values.Length, temp_columns.Length));
            }
            temp_rows.Add(temp_values);
        }

        bool[] temp_isInteger = new bool[temp_columns.Length];
        long temp_number;
        for (int c = 0; c < temp_columns.Length; c++)
        {
            temp_isInteger[c] = true;
            // A single non-integer cell makes the whole column TEXT: values "3", "7", "x" give
            // TEXT, so "3" is stored as a string. A table with no rows leaves every column
            // INTEGER.
            for (int r = 0; r < temp_rows.Count; r++)
            {
                if (!long.TryParse(temp_rows[r][c], out temp_number))
                {
                    temp_isInteger[c] = false;
                    break;
                }
            }
        }

        string[] temp_defines = new string[temp_columns.Length];
        string[] temp_names = new string[temp_columns.Length];
        string[] temp_params = new string[temp_columns.Length];
        for (int c = 0; c < temp_columns.Length; c++)
        {
            temp_names[c] = "\"" + temp_columns[c] + "\"";
            temp_defines[c] = temp_names[c] + (temp_isInteger[c] ? " INTEGER" : " TEXT");
            // Parameters are named by column position (@p0, @p1, …) so they line up with
            // temp_names in the INSERT.
            temp_params[c] = "@p" + c;
        }

        // If any row throws, the transaction is disposed without Commit, so none of that table's
        // rows are kept.
        using (SqliteTransaction temp_transaction = _connection.BeginTransaction())
        {
            using (SqliteCommand temp_create = _connection.CreateCommand())
            {
                temp_create.Transaction = temp_transaction;
                temp_create.CommandText = string.Format("CREATE TABLE \"{0}\" ({1})", tableName, string.Join(", ", temp_defines));
                temp_create.ExecuteNonQuery();
            }

            using (SqliteCommand temp_insert = _connection.CreateCommand())
            {
                temp_insert.Transaction = temp_transaction;
                temp_insert.CommandText = string.Format("INSERT INTO \"{0}\" ({1}) VALUES ({2})", tableName, string.Join(", ", temp_names), string.Join(", ", temp_params));

                for (int r = 0; r < temp_rows.Count; r++)
                {
                    // One command is reused for every row, so the previous row's parameters must
                    // be cleared first.
                    temp_insert.Parameters.Clear();
                    for (int c = 0; c < temp_columns.Length; c++)
                    {
                        if (temp_isInteger[c])
                        {
                            // This parse cannot fail, because every cell of an INTEGER column
                            // already passed TryParse.
                            temp_insert.Parameters.AddWithValue(temp_params[c], long.Parse(temp_rows[r][c]));
                        }
                        else
                        {
                            temp_insert.Parameters.AddWithValue(temp_params[c], temp_rows[r][c]);
                        }
                    }
                    temp_insert.ExecuteNonQuery();
                }
            }

            temp_transaction.Commit();
        }
    }

    protected override void OnDestroy()
    {
        // Disposing closes the connection, which discards the in-memory data; resetting to null
        // lets a later InitGD build the tables again.
        if (_connection != null)
        {
            _connection.Dispose();
            _connection = null;
        }
    }
}
