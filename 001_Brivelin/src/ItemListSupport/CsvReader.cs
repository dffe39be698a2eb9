/*
 * Loads a semicolon-separated text file into a DataTable. The first line gives the column names,
 * and a prefix marks the type: "#" means int, "#.#" means double, anything else string. Each later
 * line becomes one row, with numeric fields converted and failed conversions marked. Any exception
 * while opening or reading is shown in a message box, and the table as filled so far is returned
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace ItemListSupport
{
    class CsvReader
    {
        private string m_FileName = string.Empty;

        public CsvReader( string fileName )
        {
            m_FileName = fileName;
        }

        public DataTable Read( )
        {
            // Create data table
            DataTable table = new DataTable();                     

            try
            {
                // Open file for reading
                System.IO.FileInfo textFileInfo = new System.IO.FileInfo(m_FileName);
                // The StreamReader's using block disposes this stream along with the reader.
                System.IO.FileStream textFileStream = textFileInfo.OpenRead();
                System.Text.Encoding textFileCodePage = System.Text.Encoding.Default;
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(textFileStream, textFileCodePage))
                {
                    // read first line for column names
                    string line = streamReader.ReadLine();
                    // An empty file makes ReadLine return null, so Split throws and the catch
                    // below returns the still empty table.
                    string[] names = line.Split( new char[]{ ';' } );

                    // detect column types and create columns
                    for (int i = 0; i < names.Length; i++)
                    {
                        string columnName = names[i];
                        Type columnType = typeof( string);

                        // detect columnType - starts with "#" --> column is typeof(int)
                        // in this case a following ".#" signals a double-value.
                        if(columnName.StartsWith("#"))
                        {
                            // Example: "#.#Price" loses "#" to give ".#Price", then ".#" to give
                            // "Price" typed double; "#Count" becomes "Count" typed int. A
                            // duplicate name makes Columns.Add throw, which ends the read.
                            columnName = columnName.Remove(0, 1); // remove first character for column name

                            if (columnName.StartsWith(".#"))
                            {
                                columnType = typeof( double );
                                columnName = columnName.Remove(0, 2);
                            }
                            else
                            {
                                columnType = typeof( int );
                            }

                        }

                        // create column in table
                        DataColumn column = new DataColumn( columnName, columnType );                  
                        table.Columns.Add( column );
                    }

                    // Read csv values to data table
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        // read values
                        names = line.Split( new char[]{ ';' } );

                        DataRow values = table.NewRow();               
                        for (int i = 0; i < names.Length; i++)
                        {
                            // Fields past the header's column count are dropped; missing trailing
                            // fields leave those columns at the row defaults.
                            if ( i <= table.Columns.Count-1 )
                            {
                                try 
                                {
                                    if (table.Columns[i].DataType == typeof(int) )
                                    {
                                        if ( names[i] != string.Empty )
                                        {
                                            // The Int64 value is converted to the int column on
                                            // assignment, so a number outside int range fails
                                            // there and lands in the catch; parsing follows the
                                            // current culture.
                                            values[i] = Convert.ToInt64( names[i] );
                                        }
                                        else
                                        {
                                            values[i] = 0;
                                        }
                                    }

                                    if (table.Columns[i].DataType == typeof(double) )
                                    {
                                        if (names[i] != string.Empty)
                                        {
                                        values[i] = Convert.ToDouble( names[i] );
                                        }
                                        else 
                                        {
                                            values[i] = (double)0;
                                        }
                                    }
                                }
                                catch
                                {
                                    // -1 marks a numeric field whose text failed to convert.
                                    values[i] = -1;
                                }

                                // String columns take the raw text, outside the try.
                                if (table.Columns[i].DataType == typeof(string) )
                                {
                                    values[i] = names[i];
                                }

                            }
                        }                    
                        table.Rows.Add( values );
                    }
                }
            }
            catch (Exception excep)
            {
                // Errors are only shown to the user, not rethrown; the caller gets the table as
                // far as it was filled.
                MessageBox.Show( excep.Message );
            }

            return table;
        }
    }
}
