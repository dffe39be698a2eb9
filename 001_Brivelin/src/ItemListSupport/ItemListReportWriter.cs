/*
 * Builds the item list table from a set of mesh objects and an optional CSV catalog, then hands it
 * to the AECReportWriter base for export. Write first asks for the export file in File mode, then
 * reads the CSV named by the report data. It lays out the columns: a count column, then either the
 * CSV's columns or five fixed ones. Each BMeshObject is grouped by its mesh file name, so repeats
 * raise a count instead of adding rows. A new row takes its values from the first CSV row whose
 * first column equals that file name.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Brivelin.CyAEC;
using Brivelin.CyCore.Collections;
using Brivelin.CyCore;
using Brivelin.CyCore.Export;
using Brivelin.CyCore.Graphics3D;
using Brivelin.CyVisu.Files;
using Brivelin.CyUtil.IO;
using Brivelin.PlugIns.ItemList;

namespace ItemListSupport
{
    class ItemListReportWriter : AECReportWriter
    {
        public ItemListReportWriter( BaseObjectCollList objects, ItemListReportData itemListReportData, bool oldVersion ) : base (itemListReportData, oldVersion)
        {
            m_ComposedObjects = objects;
            m_ItemListReportData = itemListReportData;
        }

        public override ExportError Write(ExportMode exportMode)
        {
            if (exportMode == ExportMode.File)
            {
                // A declined file prompt ends the export before any data is read.
                if (this.GetExportFile() == false)
                {
                    return ExportError.Canceled;
                }
            }

            DataTable csvTable;
            DataRow[] csvRows = new DataRow[0];

            string dataFile = System.Windows.Forms.Application.ExecutablePath;
            try
            {
                dataFile = System.IO.Path.GetDirectoryName( dataFile );
                // Path.Combine returns DataFile unchanged when it is rooted; a relative name
                // resolves against the executable's folder.
                dataFile = Path.Combine( dataFile, m_ItemListReportData.DataFile );
                // CsvReader catches its own read errors and returns what it read, so an unreadable
                // file yields the fixed columns below rather than this error return.
                csvTable = new CsvReader( dataFile ).Read();
            }
            catch
            {
                return Brivelin.CyCore.Export.ExportError.General;
            }

            // create data table
            this.exportTable = new System.Data.DataTable();


            // first column contains number of occurences
            DataColumn column = new DataColumn( ResourceHelper.GetString("strNumber"), typeof(int) );
            // Column 0 always holds the occurrence count.
            this.exportTable.Columns.Add(column);

            //csv does not contain columns
            if (csvTable.Columns.Count == 0)
            {
                // Without CSV columns the layout is count, file name, name, article number,
                // description and price; the code below relies on index 1 holding the file name
                // and index 2 the name.
                column = new DataColumn( ResourceHelper.GetString("strColunmFileName"), typeof(string) );
                this.exportTable.Columns.Add(column);

                column = new DataColumn( ResourceHelper.GetString("strColumnName"), typeof(string) );
                this.exportTable.Columns.Add(column);

                column = new DataColumn( ResourceHelper.GetString("strColunmArticleNumber"), typeof(string) );
                this.exportTable.Columns.Add(column);

                column = new DataColumn( ResourceHelper.GetString("strColumnDescr"), typeof(string) );
                this.exportTable.Columns.Add(column);

                column = new DataColumn( ResourceHelper.GetString("strColumnPrice"), typeof(double) );
                this.exportTable.Columns.Add(column);
            }
            else
            {
                // add columns 
                foreach (System.Data.DataColumn columnCsv in csvTable.Columns)
                {    
                    // Export column i+1 mirrors CSV column i, so the CSV's first column, which is
                    // matched against file names, sits at index 1 like the fixed file name column.
                    this.exportTable.Columns.Add( new DataColumn(columnCsv.ColumnName, columnCsv.DataType) ) ;
                }
            }


            foreach( BaseObject BaseObj in m_ComposedObjects )
            {
                if (BaseObj is BMeshObject)
                {
                    // Get MeshObject Properties
                    MeshObjectProperties meshProps = BaseObj.Properties.GetTypedObject(typeof(MeshObjectProperties)) as MeshObjectProperties;
                    // Reset for each object so a previous object's match is not reused.
                    csvRows = new DataRow[0];

                    if ( csvTable.Columns.Count > 0 && meshProps != null )
                    {
                        // Single quotes are doubled to escape them inside the DataTable.Select
                        // filter literal; the column name is bracketed, with '\' and ']' escaped.
                        string csvFilter = "[" + csvTable.Columns[0].ColumnName.Replace(@"\", @"\\").Replace("]", @"\]") + "] = '" + System.IO.Path.GetFileName(meshProps.FileName).Replace("'", "''") + "'";
                        // Example: for a mesh file lib\Chair.cyg and a first column named File the
                        // filter is [File] = 'Chair.cyg'; only the name without directories is
                        // compared.
                        csvRows = csvTable.Select(csvFilter);
                    }

                    bool found = false;
                    if (meshProps != null)
                    {
                        string exportFilter = "[" + this.exportTable.Columns[1].ColumnName.Replace(@"\", @"\\").Replace("]", @"\]") + "] = '" + System.IO.Path.GetFileName(meshProps.FileName).Replace("'", "''") + "'"; 
                        DataRow[] targetRows = this.exportTable.Select(exportFilter);

                        // Exactly one existing row means this file name was seen before; three
                        // objects with the same file give one row with count 3.
                        if (targetRows.Length == 1)
                        {        
                            targetRows[0][0] = Convert.ToInt32( targetRows[0][0] ) + 1;
                            found = true;
                        }
                    }

                    if (found == false)
                    {
                        // create new Data Row
                        DataRow newRow = this.exportTable.NewRow();
                        newRow[0] = 1;

                        // if CSV found, insert values
                        if (csvRows.Length != 0)
                        {
                            // Only the first matching CSV row is copied, shifted one column to the
                            // right.
                            for(int i = 0; i < csvTable.Columns.Count; i++)
                            {
                                newRow[i+1] = csvRows[0][i];
                            }
                        }
                        else
                        {
                            if ( meshProps != null )
                            {
                                // if CSV not found, use file name
                                newRow[1] = Path.GetFileName( meshProps.FileName);
                            }
                        }

                        // if there's an info chunk, then chose info chunk product name as description, if not available, chose file name as discription
                        if (this.exportTable.Columns.Count > 2 && newRow[2].ToString() == string.Empty)
                        {
                            // DBNull.ToString() is empty, so a name missing from the CSV counts as
                            // empty in the check above.
                            if ( meshProps != null )
                            {
                                if ( meshProps.ObjectInfo != null )
                                {
                                    // Every info chunk is decoded in turn; the last one that
                                    // decodes sets the name.
                                    foreach (FileChunk fileChunk in meshProps.ObjectInfo)
                                    {
                                        if (fileChunk.ChunkID == BrivelinChunkIDs.CYG_CHUNK_ID_INFO)
                                        {
                                            CygFileInfo fileInfo = CygFile.DecodeInfoChunk( fileChunk );
                                            if (fileInfo != null)
                                            {
                                                newRow[2] = fileInfo.Product;
                                            }
                                        }
                                    }
                                }

                                // Falls back to the file name when no info chunk gave a product.
                                if (newRow[2].ToString() == string.Empty)
                                {
                                    // filename without path
                                    newRow[2] = Path.GetFileName( meshProps.FileName);
                                }
                            }
                        }
                        
                        this.exportTable.Rows.Add(newRow);
                    }
                }
            }

            // Checked after the loop, so an empty list still gets its columns before the message
            // and the error return.
            if (m_ComposedObjects.Count == 0)
            {
                MessageBox.Show( Brivelin.PlugIns.ItemList.ResourceHelper.GetString("strNoObject") );
                return Brivelin.CyCore.Export.ExportError.General;
            }

            // The base Write takes over with the same mode.
            return base.Write (exportMode);
        }

        public override ReportData Props
        {
            get { return m_ItemListReportData; }
        }   

        private BaseObjectCollList m_ComposedObjects;

        private ItemListReportData m_ItemListReportData;
    }
}
