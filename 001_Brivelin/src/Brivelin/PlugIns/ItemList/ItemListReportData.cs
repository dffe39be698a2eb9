/*
 * Holds the item list report settings, the object search scope and the CSV data file name, on top
 * of ReportData. The two fields travel through every path the base defines: the copy constructor
 * and Clone, CopyValuesTo, configuration defaults and binary serialization. Each of these uses the
 * keys "SearchOptions" and "DataFile", so a new field must be added to all of them. When no
 * existing data file is set, the constructor derives a default path from the text file path and
 * the UI culture. AddDialogPages binds an ItemListReportDataPage to this instance.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Brivelin.CyCore.Export;
using Brivelin.CyGUI.Base;
using Brivelin.CyUtil.IO;
using Brivelin.CyUtil;
using System.Data;

namespace Brivelin.PlugIns.ItemList
{
    public enum ItemListSearchOptions
    {
        All,
        Buildings,
        CurrentBuilding,
        CurrentStory,
        SelectedObjects,
        Terrain,
        /// <summary>
        /// ObjectListBuilder gathers nothing for User, so the report finds no objects.
        /// </summary>
        User
    };

    [Serializable]
    public class ItemListReportData : ReportData
    {
        public ItemListReportData()
            : base()
        {			
        	// The file name is initialized within this method.
			this.InitializeTemplateFile(ResourceHelper.GetString("strTemplateFile"));

            // Falls back to a default path when the file name is unset or names a file that does
            // not exist.
            if (string.IsNullOrEmpty(m_dataFile) || !File.Exists(m_dataFile))
            {
                string language = string.Empty;
                System.Globalization.CultureInfo culture = System.Windows.Forms.Application.CurrentCulture;
                // For every culture except LCID 1031 the English language name becomes a
                // subfolder; for 1031 it stays empty and Path.Combine leaves the default text path
                // unchanged.
                if (culture.LCID != 1031)
                {
                    // Keeps the text before " (": for "English (United States)" IndexOf gives 8
                    // and Remove(7) leaves "English"; the name must contain a parenthesis for this
                    // to work.
                    language = culture.EnglishName.Remove(culture.EnglishName.IndexOf("(") - 1);
                }

                // Example result: the first default text path, then "English", then the file name
                // from the strDataFile resource.
                language = Path.Combine ( IOManager.IORegistry[CyFileType.Text].DefaultPaths[0].Path, language);
                m_dataFile = Path.Combine (language, ResourceHelper.GetString("strDataFile"));
            }
        }

        public ItemListReportData( ItemListReportData source )
            : base( source )
        {
            if ( source == null )
            {
                throw new BaseArgumentNullException( "source", "Trying to initialize a 'ItemListReportData' object using a null reference." );
            }

            // The base constructor has already copied the inherited state; Clone relies on this
            // constructor.
            this.m_searchOptions = source.m_searchOptions;
            this.m_dataFile = source.m_dataFile;
        }

        protected ItemListReportData( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {                       
            // Keys must match those written in GetObjectData.
            this.m_searchOptions       = (ItemListSearchOptions) info.GetValue( "SearchOptions", typeof( ItemListSearchOptions) );
            this.m_dataFile            = (string)                info.GetValue( "DataFile", typeof( string) );
        }

        public ItemListSearchOptions SearchOptions
        {
            get
            {
                return m_searchOptions;
            }
            set
            {
                m_searchOptions = value;
            }
        }

        public string DataFile
        {
            get
            {
                return m_dataFile;
            }
            set
            {
                m_dataFile = value;
            }
        }
       
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            // Copying onto itself does nothing; a null destination or one of another type throws.
            if (destination == this)
            {
                return;
            }
            if (!(destination is ItemListReportData))
            {
                throw new BaseArgumentException("Parameter 'destination' is not of type 'ItemListReportData'.");
            }

            ItemListReportData destin = destination as ItemListReportData;

            base.CopyValuesTo( destination );
            destin.m_searchOptions = this.m_searchOptions;
            destin.m_dataFile      = this.m_dataFile;
        }

        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            if (args == null)
            {
                return false;
            }

            ItemListReportDataPage itemListReportDataPage = new ItemListReportDataPage();
            itemListReportDataPage.ListImage = ResourceHelper.LoadBitmap( "imgItemList32" );
            itemListReportDataPage.TreeImage = ResourceHelper.LoadBitmap( "imgItemList" );
            itemListReportDataPage.SetDataReference(this);

            // The page nests under the given parent node, else it goes to the top level of the
            // page container.
            if (args.ParentPageNode != null)
            {
                args.ParentPageNode.PageNodes.Add(itemListReportDataPage);
            }
            else
            {
                args.PageContainer.PageNodes.Add(itemListReportDataPage);
            }
            return true;
        }

        public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyUtil.Configuration.CyConfigCategory configCategory = eventArgs.ConfigCategory;
            if (configCategory == null)
            {
                return false;
            }

            // Missing keys fall back to All and an empty file name; a null category returns false
            // and leaves both fields as they were.
            this.m_searchOptions = configCategory.GetValue<ItemListSearchOptions>("SearchOptions", ItemListSearchOptions.All);
            this.m_dataFile      = configCategory.GetValue<string>("DataFile", string.Empty);
            return base.ReadDefaults(eventArgs);
        }

        public override bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyUtil.Configuration.CyConfigCategory configCategory = eventArgs.ConfigCategory;
            if (configCategory == null)
            {
                return false;
            }

            // Uses the same keys that ReadDefaults reads.
            configCategory.SetValue("SearchOptions", this.m_searchOptions);
            configCategory.SetValue("DataFile", this.m_dataFile);
            return base.WriteDefaults(eventArgs);
        }

        public override object Clone()
        {
            return new ItemListReportData( this );
        }    

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            base.GetObjectData( info, context );

            info.AddValue( "SearchOptions",      this.m_searchOptions );
            info.AddValue( "DataFile",           this.m_dataFile );
        }        
        

        #region Member Variables

        ItemListSearchOptions m_searchOptions;
        string m_dataFile;

        #endregion
    }
}
