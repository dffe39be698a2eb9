/*
 * Collects the document objects whose exact runtime type is in the given type list, within a
 * search scope. Scopes that cover buildings or stories first gather foils, then scan each foil's
 * members. SelectedObjects scans the selection and returns at once, and Terrain scans the terrain
 * foil. All scans the terrain and then jumps to the Buildings case. Each call starts a new result
 * list, so repeated calls do not add up.
 */
using System;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Model;
using Brivelin.CyCore;
using Brivelin.CyCore.Collections;
using Brivelin.PlugIns.ItemList;

namespace ItemListSupport
{
    class ObjectListBuilder
    {
        public ObjectListBuilder (TypeList includedTypes, Document doc)
        {
            m_doc = doc;
            m_includedTypes = includedTypes; 
        }

        public BaseObjectCollList GetObjectList (ItemListSearchOptions searchOptions)
        {
            m_composedObjects = new BaseObjectCollList();

            // store all building foils to be searched
            System.Collections.ArrayList buildingFoil = new System.Collections.ArrayList();
 
            BEnvironment environment = Brivelin.CyAEC.AECManager.GetEnvironment(m_doc);
            switch (searchOptions)
            {
                case ItemListSearchOptions.Buildings:
                    // Gathers the foils of every story of every building.
                    foreach (BBuilding building in environment.Buildings)
                    {
                        foreach (BStory story in building.Stories)
                        {
                            foreach (BaseObject baseObj in story.Foils.BaseObjectList)
                            {
                                // Story foil lists must hold only BFoil objects; the cast throws
                                // otherwise.
                                BFoil foil = (BFoil)baseObj;
                                buildingFoil.Add (foil);
                            }
                        }
                    }
                    break;
                case ItemListSearchOptions.CurrentBuilding:
                    // Needs a current building to be set, and for CurrentStory a current story as
                    // well.
                    foreach (BStory story in environment.CurrentBuilding.Stories)
                    {
                        foreach (BaseObject baseObj in story.Foils.BaseObjectList)
                        {
                            BFoil foil = (BFoil)baseObj;
                            buildingFoil.Add (foil);
                        }
                    }
                    break;
                case ItemListSearchOptions.CurrentStory:
                    foreach (BaseObject baseObj in environment.CurrentBuilding.CurrentStory.Foils.BaseObjectList)
                    {
                        BFoil foil = (BFoil)baseObj;
                        buildingFoil.Add (foil);
                    }
                    break;
                case ItemListSearchOptions.SelectedObjects:
                    // Selected objects are taken from anywhere in the document, with no foil scan
                    // afterwards.
                    foreach (BaseObject baseObj in m_doc.SelectedObjects)
                    {
                        foreach (Type t in m_includedTypes)
                        {
                            if (t == baseObj.GetType())
                            {
                                m_composedObjects.Add (baseObj);
                            }
                        }
                    }
                    return m_composedObjects;
                case ItemListSearchOptions.All:
                case ItemListSearchOptions.Terrain:
                    // The terrain foil is cast to BGroup to reach its members.
                    foreach (BaseObject baseObj in ((BGroup)environment.Terrain.Foil).BaseObjectList)
                    {
                        foreach (Type t in m_includedTypes)
                        {
                            if (t == baseObj.GetType())
                            {
                                m_composedObjects.Add (baseObj);
                            }
                        }
                    }
                    if (searchOptions == ItemListSearchOptions.All)
                    {
                        // All thus yields terrain objects first, then those of every building.
                        goto case ItemListSearchOptions.Buildings;
                    }
                    break;
                case ItemListSearchOptions.User:
                    // User adds nothing, so the result is empty.
                    break;
            }

            // search all building foils
            foreach (BFoil foil in buildingFoil)
            {
                foreach (BaseObject baseObj in ((BGroup)foil).BaseObjectList)
                {
                    foreach (Type t in m_includedTypes)
                    {
                        if (t == baseObj.GetType())
                        {
                            m_composedObjects.Add (baseObj);
                            // Stops at the first matching type so each object is added once.
                            break;
                        }
                    }
                }
            }

            return m_composedObjects;
        }
        
        private Document m_doc;
        /// <summary>
        /// The constructor replaces this initial list.
        /// </summary>
        private TypeList m_includedTypes = new TypeList ();
        private BaseObjectCollList m_composedObjects = new BaseObjectCollList();
    }
}
