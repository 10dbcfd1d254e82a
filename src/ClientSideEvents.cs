/*
 * Holds a grid's client-side handler strings, one string property per grid event, and lets one
 * instance take most of its values from another. Each property reads and writes one entry in the
 * inherited ViewState under a fixed literal key. The getter turns a missing or null entry into an
 * empty string, so a new instance reports every handler as empty until something is assigned. The
 * attributes on each property give designers a default value, the editor type named by the shared
 * constant, and a comma-separated list of argument names for that event. CopyFrom goes through the
 * same getters and setters, so it fills this instance's ViewState one entry at a time.
 */
using System;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;
using System.ComponentModel;
using System.Web.UI;
using System.Drawing.Design;

namespace Infragistics.WebUI.UltraWebGrid
{
    /// <summary>
    /// Themeable(false) tells ASP.NET themes and skins not to apply to this type, so these handler
    /// strings come from markup or code and never from a skin file.
    /// </summary>
    [Themeable(false)]
    public class ClientSideEvents: WebComponentBase
    {
        /// <summary>
        /// Assembly-qualified type name passed to every Editor attribute in this class.
        /// EditorAttribute takes it as a string, so the editor type is looked up by name only when
        /// a designer asks for it. Changing this one value changes the editor for all handler
        /// properties at once.
        /// </summary>
        private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
        /// <summary>
        /// Sets no fields. All state lives in ViewState entries that appear on first assignment, so
        /// right after construction every getter returns an empty string.
        /// </summary>
        public ClientSideEvents()
        {
        }

        /// <summary>
        /// Declares a single argument name, gridName. DefaultValue("") matches the getter's empty
        /// fallback, so an unset handler counts as default, and a designer that compares against
        /// DefaultValue leaves it out of the markup.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName"),
        LocalizedDescription("LD_ClientSideEvents_P_AfterHttpXmlResponseProcessed")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true)]
        public string AfterXmlHttpResponseProcessed
        {
            // Every property below repeats this getter: look up the key, return the stored string
            // if there is one, and return string.Empty otherwise, so callers never see null.
            get
            {
                object o = ViewState["AfterXmlHttpResponseProcessed"];
                // The direct cast assumes only strings sit under this key. Any other object put
                // there through ViewState directly would make this line throw InvalidCastException
                // instead of falling back to empty.
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                // Writes straight through with no checks. After null is assigned, the getter
                // returns an empty string, so callers cannot tell a null assignment from an empty
                // one.
                ViewState["AfterXmlHttpResponseProcessed"] = value;
            }
        }

        /// <summary>
        /// Each property in this class owns one distinct ViewState key. If a second property used
        /// this same key, the two would share one stored string, and a setter on either would
        /// change both.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName,type")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeXmlHttpRequest")]
        public string BeforeXmlHttpRequest
        {
            get
            {
                object o = ViewState["BeforeXmlHttpRequest"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                // The setter accepts any string without checking it. An empty string and an unset
                // entry look the same to the getter.
                ViewState["BeforeXmlHttpRequest"] = value;
            }
        }
        
        /// <summary>
        /// This property and AfterFilterDroppedDown declare identical argument lists, gridName and
        /// oColumn, but keep separate keys.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, oColumn")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterDroppedDown")]
        public string BeforeFilterDroppedDown
        {
            get
            {
                // The value is not cached in a field. Each read goes to ViewState, so a change
                // made through ViewState directly shows up on the next read of this property.
                object o = ViewState["BeforeFilterDroppedDown"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeFilterDroppedDown"] = value;
            }
        }

        /// <summary>
        /// Getter and setter must name the same literal key. If only one of them were edited,
        /// values set through this property would read back as empty.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, oColumn")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterFilterDroppedDown")]
        public string AfterFilterDroppedDown
        {
            get
            {
                object o = ViewState["AfterFilterDroppedDown"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterFilterDroppedDown"] = value;
            }
        }

        /// <summary>
        /// Declares five argument names, the longest list in this class: gridName, the column
        /// filter, the column, and two filter lists named working and last known.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName,oColumnFilter,oColumn, workingFilterList, lastKnownFilterList"), 
        Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterPopulated")]
        public string BeforeFilterPopulated
        {
            get
            {
                object o = ViewState["BeforeFilterPopulated"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeFilterPopulated"] = value;
            }
        }

        /// <summary>
        /// The Before and After filter-closed properties keep separate keys, so assigning one never
        /// changes the other, even though their argument lists match.
        /// </summary>
        [SwitchToDesignView(true)
        , ClientSideEventArguments("gridName, oColumn"), Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterClosed")]
        public string BeforeFilterClosed
        {
            get
            {
                object o = ViewState["BeforeFilterClosed"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeFilterClosed"] = value;
            }
        }

        [SwitchToDesignView(true)
        , ClientSideEventArguments("gridName, oColumn"), Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterFilterClosed")]
        public string AfterFilterClosed
        {
            get
            {
                object o = ViewState["AfterFilterClosed"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterFilterClosed"] = value;
            }
        }
        
        /// <summary>
        /// Declares three arguments, adding workingList to the gridName and oColumn pair used by
        /// the other filter events. BeforeFilterPopulated declares its working list as
        /// workingFilterList, next to lastKnownFilterList.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, oColumn, workingList")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterFilterPopulated")]
        public string AfterFilterPopulated
        {
            get
            {
                object o = ViewState["AfterFilterPopulated"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterFilterPopulated"] = value;
            }
        }

        /// <summary>
        /// Worked example: after AfterRowFilterApplied = "f", the key AfterRowFilterApplied holds
        /// "f" and the getter returns it. Before any assignment the lookup gives null and the
        /// getter returns "".
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, oColumn")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowFilterApplied")]
        public string AfterRowFilterApplied
        {
            get
            {
                object o = ViewState["AfterRowFilterApplied"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowFilterApplied"] = value;
            }
        }

        /// <summary>
        /// Declaration order in the class has no effect on storage, because ViewState is addressed
        /// by the key string and not by position.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, oColumn")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true), 
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowFilterApplied")]
        public string BeforeRowFilterApplied
        {
            get
            {
                object o = ViewState["BeforeRowFilterApplied"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
               ViewState["BeforeRowFilterApplied"] = value;
            }
        }

        /// <summary>
        /// The ViewState key drops the Handler suffix of the property name. Renaming the property
        /// leaves the key unchanged. Changing the key would leave entries written under the old key
        /// unread.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowUpdateHandler")]
        public string AfterRowUpdateHandler
        {
            get
            {
                object o = ViewState["AfterRowUpdate"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowUpdate"] = value;
            }
        }
        
        /// <summary>
        /// CopyFrom does not assign this property or AfterRowUpdateHandler, so a copy leaves the
        /// target's values under BeforeRowUpdate and AfterRowUpdate unchanged.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true), 
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowUpdateHandler")]
        public string BeforeRowUpdateHandler
        {
            get
            {
                object o = ViewState["BeforeRowUpdate"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowUpdate"] = value;
            }
        }

        /// <summary>
        /// Stored under XmlHTTPResponse, a key distinct from AfterXmlHttpResponseProcessed, so the
        /// two handlers are held separately. CopyFrom assigns only this one of the pair. Declares
        /// gridName, rowId and gridResponse.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId, gridResponse")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true), 
        LocalizedDescription("LD_ClientSideEvents_P_XmlHTTPResponse")]
        public string XmlHTTPResponseHandler
        {
            get
            {
                object o = ViewState["XmlHTTPResponse"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["XmlHTTPResponse"] = value;
            }
        }

        /// <summary>
        /// Most properties from here on store under the property name minus its Handler suffix, for
        /// example AfterCellUpdateHandler under AfterCellUpdate. Search for that shortened form
        /// when looking for a key.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterCellUpdateHandler")]
        public string AfterCellUpdateHandler
        {
            get
            {
                object o = ViewState["AfterCellUpdate"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterCellUpdate"] = value;
            }
        }

        /// <summary>
        /// Declares only gridName and columnId and no target position. ColumnDragHandler, by
        /// contrast, also names insertBeforeColumnId.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, columnId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterColumnMove")]
        public string AfterColumnMoveHandler
        {
            get
            {
                object o = ViewState["AfterColumnMove"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterColumnMove"] = value;
            }

        }

        /// <summary>
        /// Declares width as a third argument. BeforeColumnSizeChangeHandler declares the same
        /// three names, so both sides of a resize use one argument list.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, columnId, width")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterColumnSizeChangeHandler")]
        public string AfterColumnSizeChangeHandler
        {
            get
            {
                object o = ViewState["AfterColumnSizeChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
             ViewState["AfterColumnSizeChange"] = value;  
            }
        }

        /// <summary>
        /// The enter and exit edit-mode handlers on the After side both declare gridName and
        /// cellId. On the Before side, the exit handler adds newValue and the enter handler does
        /// not.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterEnterEditModeHandler")]
        public string AfterEnterEditModeHandler
        {
            get
            {
                object o = ViewState["AfterEnterEditMode"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterEnterEditMode"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterExitEditModeHandler")]
        public string AfterExitEditModeHandler
        {
            get
            {
                object o = ViewState["AfterExitEditMode"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterExitEditMode"] = value;
            }
        }

        /// <summary>
        /// Row activation handlers declare a row id instead of a cell id, and the Before and After
        /// versions declare the same two arguments.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowActivateHandler")]
        public string AfterRowActivateHandler
        {
            get
            {
                object o = ViewState["AfterRowActivate"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {                
                ViewState["AfterRowActivate"] = value;
            }
        }

       

        /// <summary>
        /// Collapse and expand each have a Before and an After property, four keys in all, and
        /// CopyFrom assigns all four.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowCollapsedHandler")]
        public string AfterRowCollapsedHandler
        {
            get
            {
                object o = ViewState["AfterRowCollapsed"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowCollapsed"] = value;
            }
        }

       
        /// <summary>
        /// Worked example: if the page never sets this handler, AfterRowDeleted is absent from
        /// ViewState and the getter returns "". Once it is set to "onDel", the getter returns
        /// "onDel" until the next assignment.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowDeletedHandler")]
        public string AfterRowDeletedHandler
        {
            get
            {
                object o = ViewState["AfterRowDeleted"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowDeleted"] = value;
            }
        }

       

        /// <summary>
        /// Declares bSaveChanges as a third argument. BeforeRowTemplateCloseHandler declares the
        /// same list, while of the open pair only BeforeRowTemplateOpenHandler adds templateId.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId, bSaveChanges")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateClose")]
        public string AfterRowTemplateCloseHandler
        {
            get
            {
                object o = ViewState["AfterRowTemplateClose"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowTemplateClose"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateOpen")]
        public string AfterRowTemplateOpenHandler
        {
            get
            {
                object o = ViewState["AfterRowTemplateOpen"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowTemplateOpen"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowExpandedHandler")]
        public string AfterRowExpandedHandler
        {
            get
            {
                object o = ViewState["AfterRowExpanded"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowExpanded"] = value;
            }
        }

        /// <summary>
        /// Declares gridName, rowId and index. BeforeRowInsertHandler declares four names, with
        /// parentRowId ahead of rowId, so the two lists differ in length and in their second name.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId, index")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowInsertHandler")]
        public string AfterRowInsertHandler
        {
            get
            {
                object o = ViewState["AfterRowInsert"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowInsert"] = value;
            }
        }

        /// <summary>
        /// Declares height. BeforeRowSizeChangeHandler declares only gridName and rowId, so the
        /// size is named only on the After side.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId, height")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterRowSizeChangeHandler")]
        public string AfterRowSizeChangeHandler
        {
            get
            {
                object o = ViewState["AfterRowSizeChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterRowSizeChange"] = value;
            }
        }

        /// <summary>
        /// Selection handlers declare a generic id instead of rowId or cellId, as do the mouse
        /// handlers further down.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, id")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterSelectChangeHandler")]
        public string AfterSelectChangeHandler
        {
            get
            {
                object o = ViewState["AfterSelectChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterSelectChange"] = value;
            }
        }

       
        /// <summary>
        /// Sort handlers on both sides declare gridName and columnId, and this one stores under
        /// AfterSortColumn.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, columnId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_AfterSortColumnHandler")]
        public string AfterSortColumnHandler
        {
            get
            {
                object o = ViewState["AfterSortColumn"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["AfterSortColumn"] = value;
            }
        }

        /// <summary>
        /// Declares only gridName and cellId. BeforeCellUpdateHandler below adds value. Each has
        /// its own key, and CopyFrom assigns both.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeCellChangeHandler")]
        public string BeforeCellChangeHandler
        {
            get
            {
                object o = ViewState["BeforeCellChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeCellChange"] = value;
            }
        }

        /// <summary>
        /// The third declared argument, value, sets this apart from the other cell handlers, which
        /// declare only gridName and cellId or add button or key.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId, value")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeCellUpdateHandler")]
        public string BeforeCellUpdateHandler
        {
            get
            {
                object o = ViewState["BeforeCellUpdate"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeCellUpdate"] = value;
            }
        }

        /// <summary>
        /// Declares the same two names as AfterColumnMoveHandler and, like it, no target position.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, columnId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnMove")]
        public string BeforeColumnMoveHandler
        {
            get
            {
                object o = ViewState["BeforeColumnMove"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeColumnMove"] = value;
            }
        }

        
        /// <summary>
        /// The line break inside this attribute list changes nothing. Each attribute is applied the
        /// same way regardless of how the list is laid out.
        /// </summary>
        [SwitchToDesignView(true), 
        ClientSideEventArguments("gridName, columnId, width"), Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnSizeChangeHandler")]
        public string BeforeColumnSizeChangeHandler
        {
            get
            {
                object o = ViewState["BeforeColumnSizeChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeColumnSizeChange"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeEnterEditModeHandler")]
        public string BeforeEnterEditModeHandler
        {
            get
            {
                object o = ViewState["BeforeEnterEditMode"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeEnterEditMode"] = value;
            }
        }

        /// <summary>
        /// Declares newValue as a third argument, which BeforeEnterEditModeHandler does not have.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId, newValue")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeExitEditModeHandler")]
        public string BeforeExitEditModeHandler
        {
            get
            {
                object o = ViewState["BeforeExitEditMode"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeExitEditMode"] = value;
            }
        }

        /// <summary>
        /// Stored under BeforeRowActivate. The getter's empty fallback means an unset Before
        /// handler and an unset After handler both read as "".
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowActivateHandler")]
        public string BeforeRowActivateHandler
        {
            get
            {
                object o = ViewState["BeforeRowActivate"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowActivate"] = value;
            }
        }

        
       

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowCollapsedHandler")]
        public string BeforeRowCollapsedHandler
        {
            get
            {
                object o = ViewState["BeforeRowCollapsed"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowCollapsed"] = value;
            }
        }

        
        /// <summary>
        /// The Before and After delete handlers both declare gridName and rowId and use separate
        /// keys, BeforeRowDeleted and AfterRowDeleted.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowDeletedHandler")]
        public string BeforeRowDeletedHandler
        {
            get
            {
                object o = ViewState["BeforeRowDeleted"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowDeleted"] = value;
            }
        }

       
        /// <summary>
        /// The same argument list as AfterRowTemplateCloseHandler, including bSaveChanges, stored
        /// under BeforeRowTemplateClose.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId, bSaveChanges")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateClose")]
        public string BeforeRowTemplateCloseHandler
        {
            get
            {
                object o = ViewState["BeforeRowTemplateClose"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowTemplateClose"] = value;
            }
        }

        
        /// <summary>
        /// Declares templateId as a third argument, which AfterRowTemplateOpenHandler does not
        /// declare.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId, templateId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateOpen")]
        public string BeforeRowTemplateOpenHandler
        {
            get
            {
                object o = ViewState["BeforeRowTemplateOpen"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowTemplateOpen"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowExpandedHandler")]
        public string BeforeRowExpandedHandler
        {
            get
            {
                object o = ViewState["BeforeRowExpanded"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowExpanded"] = value;
            }
        }

        /// <summary>
        /// Four declared names, the only row handler with parentRowId. It is stored under
        /// BeforeRowInsert and assigned by CopyFrom.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, parentRowId, rowId, index")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowInsertHandler")]
        public string BeforeRowInsertHandler
        {
            get
            {
                object o = ViewState["BeforeRowInsert"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowInsert"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeRowSizeChangeHandler")]
        public string BeforeRowSizeChangeHandler
        {
            get
            {
                object o = ViewState["BeforeRowSizeChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeRowSizeChange"] = value;
            }
        }

        /// <summary>
        /// Declares gridName and id, matching AfterSelectChangeHandler.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, id")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeSelectChangeHandler")]
        public string BeforeSelectChangeHandler
        {
            get
            {
                object o = ViewState["BeforeSelectChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["BeforeSelectChange"] = value;
            }
        }

      

        /// <summary>
        /// Both accessors use the literal key written below, which is not the property name minus
        /// its suffix. Any code that reads or writes this entry directly must use that exact key
        /// string.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, columnId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_BeforeSortColumnHandler")]
        public string BeforeSortColumnHandler
        {
            get
            {
                object o = ViewState["eforeSortColumn"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["eforeSortColumn"] = value;
            }
        }

        /// <summary>
        /// Stored under ClickCellButton, a key whose word order differs from the property name, so
        /// searches by property name will not find it.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_ClickCellButtonHandler")]
        public string ClickCellButtonHandler
        {
            get
            {
                object o = ViewState["ClickCellButton"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["ClickCellButton"] = value;
            }
        }
        
        /// <summary>
        /// CellChange and BeforeCellChange are separate keys, so setting this property leaves
        /// BeforeCellChangeHandler unchanged.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_CellChangeHandler")]
        public string CellChangeHandler
        {
            get
            {
                object o = ViewState["CellChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["CellChange"] = value;
            }
        }

        /// <summary>
        /// Declares button as a third argument, as do ColumnHeaderClickHandler, MouseDownHandler,
        /// MouseUpHandler and RowSelectorClickHandler.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId, button")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_CellClickHandler")]
        public string CellClickHandler
        {
            get
            {
                object o = ViewState["CellClick"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["CellClick"] = value;
            }
        }

     
        /// <summary>
        /// Declares insertBeforeColumnId next to columnId, the only column handler with a second
        /// column argument.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, columnId, insertBeforeColumnId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_ColumnDragHandler")]
        public string ColumnDragHandler
        {
            get
            {
                object o = ViewState["ColumnDrag"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["ColumnDrag"] = value;
            }
        }

        /// <summary>
        /// Declares columnId and button. It is stored under ColumnHeaderClick and assigned by
        /// CopyFrom.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, columnId, button")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_ColumnHeaderClickHandler")]
        public string ColumnHeaderClickHandler
        {
            get
            {
                object o = ViewState["ColumnHeaderClick"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["ColumnHeaderClick"] = value;
            }
        }

        /// <summary>
        /// Declares cellId, not the generic id used by the mouse handlers.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_DblClickHandler")]
        public string DblClickHandler
        {
            get
            {
                object o = ViewState["DblClick"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["DblClick"] = value;
            }
        }

        /// <summary>
        /// The edit-key pair and the plain key pair below all declare gridName, cellId and key, but
        /// use four separate keys: EditKeyDown, EditKeyUp, KeyDown and KeyUp.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId, key")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_EditKeyDownHandler")]
        public string EditKeyDownHandler
        {
            get
            {
                object o = ViewState["EditKeyDown"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["EditKeyDown"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId, key")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_EditKeyUpHandler")]
        public string EditKeyUpHandler
        {
            get
            {
                object o = ViewState["EditKeyUp"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["EditKeyUp"] = value;
            }
        }

    
        /// <summary>
        /// Declares only gridName, like InitializeLayoutHandler and AfterXmlHttpResponseProcessed.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_GridCornerImageClickHandler")]
        public string GridCornerImageClickHandler
        {
            get
            {
                object o = ViewState["GridCornerImageClick"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["GridCornerImageClick"] = value;
            }
        }

        /// <summary>
        /// Stored under InitializeLayout. As with every property, an empty string here means
        /// nothing was assigned or an empty or null value was.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_InitializeLayoutHandler")]
        public string InitializeLayoutHandler
        {
            get
            {
                object o = ViewState["InitializeLayout"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["InitializeLayout"] = value;
            }
        }

        /// <summary>
        /// Declares gridName and rowId. It is stored under InitializeRow, separate from
        /// InitializeLayout.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_InitializeRowHandler")]
        public string InitializeRowHandler
        {
            get
            {
                object o = ViewState["InitializeRow"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["InitializeRow"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId, key")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_KeyDownHandler")]
        public string KeyDownHandler
        {
            get
            {
                object o = ViewState["KeyDown"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["KeyDown"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, cellId, key")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_KeyUpHandler")]
        public string KeyUpHandler
        {
            get
            {
                object o = ViewState["KeyUp"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["KeyUp"] = value;
            }
        }

        /// <summary>
        /// The mouse down and up handlers declare button, while the mouse over and out handlers
        /// declare objectType in that position.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, id, button")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_MouseDownHandler")]
        public string MouseDownHandler
        {
            get
            {
                object o = ViewState["MouseDown"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["MouseDown"] = value;
            }
        }

        /// <summary>
        /// Stored under MouseOver. MouseOutHandler below declares the same three names.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, id, objectType")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_MouseOverHandler")]
        public string MouseOverHandler
        {
            get
            {
                object o = ViewState["MouseOver"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["MouseOver"] = value;
            }
        }
        
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, id, objectType")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_MouseOutHandler")]
        public string MouseOutHandler
        {
            get
            {
                object o = ViewState["MouseOut"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["MouseOut"] = value;
            }
        }

        [SwitchToDesignView(true), ClientSideEventArguments("gridName, id, button")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_MouseUpHandler")]
        public string MouseUpHandler
        {
            get
            {
                object o = ViewState["MouseUp"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["MouseUp"] = value;
            }
        }

      

        /// <summary>
        /// Declares rowId and button. It is stored under RowSelectorClick.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, rowId, button")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_RowSelectorClickHandler")]
        public string RowSelectorClickHandler
        {
            get
            {
                object o = ViewState["RowSelectorClick"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["RowSelectorClick"] = value;
            }
        }

        /// <summary>
        /// Declares controlId between gridName and cellId. TemplateUpdateControlsHandler declares
        /// the same three and adds value.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, controlId, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateCellsHandler")]
        public string TemplateUpdateCellsHandler
        {
            get
            {
                object o = ViewState["TemplateUpdateCells"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["TemplateUpdateCells"] = value;
            }
        }


        [SwitchToDesignView(true), ClientSideEventArguments("gridName, controlId, cellId, value")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateControlsHandler")]
        public string TemplateUpdateControlsHandler
        {
            get
            {
                object o = ViewState["TemplateUpdateControls"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["TemplateUpdateControls"] = value;
            }
        }

        /// <summary>
        /// Declares selectId in the second position, where most cell handlers declare cellId.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, selectId, cellId")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_ValueListSelChangeHandler")]
        public string ValueListSelChangeHandler
        {
            get
            {
                object o = ViewState["ValueListSelChange"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["ValueListSelChange"] = value;
            }
        }

        /// <summary>
        /// Declares topRowNo. It is stored under XmlVirtualScroll and assigned by CopyFrom.
        /// </summary>
        [SwitchToDesignView(true), ClientSideEventArguments("gridName, topRowNo")
        , Editor(ClientSideEventEditor, typeof(UITypeEditor)), DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_ClientSideEvents_P_XmlVirtualScroll")]
        public string XmlVirtualScrollHandler
        {
            get
            {
                object o = ViewState["XmlVirtualScroll"];
                if (o != null)
                    return (string)o;
                return string.Empty;
            }
            set
            {
                ViewState["XmlVirtualScroll"] = value;
            }
        }

        /// <summary>
        /// Returns an empty string whichever handlers are set, so anything that shows this object
        /// through ToString shows a blank instead of the type name object.ToString would give.
        /// </summary>
        public override string ToString()
        {
            return "";
        }
        
        /// <summary>
        /// Copies the handler names from passin into this instance and returns this, so calls can
        /// be chained. Only the handlers assigned below are copied. The filter handlers,
        /// AfterXmlHttpResponseProcessed and BeforeXmlHttpRequest keep their current values in this
        /// instance. A null passin throws NullReferenceException on the first read.
        /// </summary>
        public ClientSideEvents CopyFrom(ClientSideEvents passin)
        {
            // Uses reference equality, so a distinct instance holding equal strings is still
            // copied entry by entry. A self-copy returns at once without touching ViewState.
            if (passin == this)
                return this;            
            
            // Each assignment reads through passin's getter and writes through this instance's
            // setter. A handler never set on passin arrives as "" and overwrites this instance's
            // value, so the copy replaces values and does not merge them. For example, if
            // passin.KeyUpHandler is "" and this.KeyUpHandler is "k", it reads "" afterwards.
            this.AfterCellUpdateHandler = passin.AfterCellUpdateHandler;
            this.AfterColumnMoveHandler = passin.AfterColumnMoveHandler;
            this.AfterColumnSizeChangeHandler = passin.AfterColumnSizeChangeHandler;
            this.AfterEnterEditModeHandler = passin.AfterEnterEditModeHandler;
            this.AfterExitEditModeHandler = passin.AfterExitEditModeHandler;
            this.AfterRowActivateHandler = passin.AfterRowActivateHandler;
            this.AfterRowCollapsedHandler = passin.AfterRowCollapsedHandler;
            this.AfterRowDeletedHandler = passin.AfterRowDeletedHandler;
            this.AfterRowTemplateCloseHandler = passin.AfterRowTemplateCloseHandler;
            this.AfterRowTemplateOpenHandler = passin.AfterRowTemplateOpenHandler;
            this.AfterRowExpandedHandler = passin.AfterRowExpandedHandler;
            this.AfterRowInsertHandler = passin.AfterRowInsertHandler;
            this.AfterRowSizeChangeHandler = passin.AfterRowSizeChangeHandler;
            this.AfterSelectChangeHandler = passin.AfterSelectChangeHandler;
            this.AfterSortColumnHandler = passin.AfterSortColumnHandler;
            this.BeforeCellChangeHandler = passin.BeforeCellChangeHandler;
            this.BeforeCellUpdateHandler = passin.BeforeCellUpdateHandler;
            this.BeforeColumnMoveHandler = passin.BeforeColumnMoveHandler;
            this.BeforeColumnSizeChangeHandler = passin.BeforeColumnSizeChangeHandler;
            this.BeforeEnterEditModeHandler = passin.BeforeEnterEditModeHandler;
            this.BeforeExitEditModeHandler = passin.BeforeExitEditModeHandler;
            this.BeforeRowActivateHandler = passin.BeforeRowActivateHandler;
            this.BeforeRowCollapsedHandler = passin.BeforeRowCollapsedHandler;
            this.BeforeRowDeletedHandler = passin.BeforeRowDeletedHandler;
            this.BeforeRowTemplateCloseHandler = passin.BeforeRowTemplateCloseHandler;
            this.BeforeRowTemplateOpenHandler = passin.BeforeRowTemplateOpenHandler;
            this.BeforeRowExpandedHandler = passin.BeforeRowExpandedHandler;
            this.BeforeRowInsertHandler = passin.BeforeRowInsertHandler;
            this.BeforeRowSizeChangeHandler = passin.BeforeRowSizeChangeHandler;
            this.BeforeSelectChangeHandler = passin.BeforeSelectChangeHandler;
            // Going through the properties keeps the key spelling the same on both sides, so this
            // entry copies correctly whatever literal key the property uses.
            this.BeforeSortColumnHandler = passin.BeforeSortColumnHandler;
            this.DblClickHandler = passin.DblClickHandler;
            this.EditKeyDownHandler = passin.EditKeyDownHandler;
            this.EditKeyUpHandler = passin.EditKeyUpHandler;
            this.GridCornerImageClickHandler = passin.GridCornerImageClickHandler;
            this.CellChangeHandler = passin.CellChangeHandler;
            this.CellClickHandler = passin.CellClickHandler;
            this.ClickCellButtonHandler = passin.ClickCellButtonHandler;
            this.ColumnDragHandler = passin.ColumnDragHandler;
            this.ColumnHeaderClickHandler = passin.ColumnHeaderClickHandler;
            this.InitializeLayoutHandler = passin.InitializeLayoutHandler;
            this.InitializeRowHandler = passin.InitializeRowHandler;
            this.KeyDownHandler = passin.KeyDownHandler;
            this.KeyUpHandler = passin.KeyUpHandler;
            this.MouseDownHandler = passin.MouseDownHandler;
            this.MouseOverHandler = passin.MouseOverHandler;
            this.MouseOutHandler = passin.MouseOutHandler;
            this.MouseUpHandler = passin.MouseUpHandler;
            this.RowSelectorClickHandler = passin.RowSelectorClickHandler;
            this.TemplateUpdateCellsHandler = passin.TemplateUpdateCellsHandler;
            this.TemplateUpdateControlsHandler = passin.TemplateUpdateControlsHandler;
            this.ValueListSelChangeHandler = passin.ValueListSelChangeHandler;
            // The last assignment. This instance's entries are written in this order, so an
            // exception partway through leaves the earlier handlers copied and the later ones
            // unchanged.
            this.XmlHTTPResponseHandler = passin.XmlHTTPResponseHandler;
            return this;
        }
    }
}
