/*
 * Windows Forms diagnostic window over two hot spot location finders: a general one and one typed
 * as the tip finder. The constructor runs the candidate search on both finders and immediately
 * lists the general finder's candidates for each weld. Buttons then let the user pick a node in
 * the FEM application and highlight its hot spot nodes, allocate regular or tip locations and
 * print them, or print each weld part element's hot spot entries with exceptions gathered
 * separately. Every action replaces the contents of the single rich text box.
 */
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using ModelInterface;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Weld_Finder;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace DALTEDOR.Model.Tools
{
    public class NearbyNodesFinderForm : Form
    {
        private RichTextBox rtbNearbyNodesToWeld;
        private Button btnChooseNode;
        private Button btnPopulate;
        private Button btnPrintElemsNodesHsl;
        private Button btnPopulateTipsHsl;

        private IHotSpotLocationFinder HotSpotLocationFinder { get; set; }

        private TipHotSpotLocationFinder TipHotSpotLocationFinder { get; set; }

        public NearbyNodesFinderForm(IHotSpotLocationFinder hotSpotLocationFinder, TipHotSpotLocationFinder tipHotSpotLocationFinder)
        {
            // Must run before anything writes output, because it creates the rich text box that
            // ShowWeldCandidatePairs fills.
            InitializeComponent();
            HotSpotLocationFinder = hotSpotLocationFinder;
            TipHotSpotLocationFinder = tipHotSpotLocationFinder;
            // The search must run before ShowWeldCandidatePairs, which enumerates CandidateHsls,
            // and that property is null until the search has run.
            HotSpotLocationFinder.FindAllHotSpotLocationsOnModel();
            TipHotSpotLocationFinder.FindAllHotSpotLocationsOnModel();
            ShowWeldCandidatePairs();
        }
        
        private void btnChooseNode_Click(object sender, EventArgs e)
        {
            int chosenNodeId = Context.Get().FemApplication().SelectNode("Select node");
            // A returned id of zero or below is treated as no selection, so nothing is
            // highlighted.
            if (chosenNodeId <= 0) return;
            // The list starts with the chosen node itself, so that node is highlighted along with
            // its hot spot nodes.
            List<IAdjacentNode> adjacentNodes = HotSpotLocationFinder.GetAllHotSpotNodesIdsForWeldNode(chosenNodeId);
            Context.Get().FemApplication().HighlightEntities(MeshType.Node, adjacentNodes.Select(cn=>cn.Id).ToArray(), null);
        }
 
        private void btnPopulate_Click(object sender, EventArgs e)
        {
            // Allocation runs first so that AddWeldPartsInfo reads freshly filled HotSpotNodesData
            // rather than data left from an earlier run.
            HotSpotLocationFinder.LocateHotSpotLocationsOnWelds();
            rtbNearbyNodesToWeld.Text = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            AddWeldPartsInfo(strBuilder);
            rtbNearbyNodesToWeld.Text = strBuilder.ToString();
        }

        private void btnPrintElemsNodesHsl_Click(object sender, EventArgs e)
        {
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder exceptionsStrBuilder = new StringBuilder();
            string step = "    ";

            foreach (IWeld weld in HotSpotLocationFinder.WeldFinder.Welds)
            {
                strBuilder.AppendLine($"Weld : {weld.Id}");
                foreach (IWeldPart weldPart in weld.WeldParts)
                {
                    strBuilder.AppendLine($"{step} Weld Part : {weldPart.Id}");
                    // Distinct ensures that an element listed more than once in a weld part is
                    // reported only once.
                    int[] elemIds = weldPart.ElementIds.Distinct().ToArray();
                    foreach (int elemId in elemIds)
                    {
                        try
                        {
                            // Only the first two returned entries are printed, and a null result
                            // prints as <null>. An exception for one element goes to the separate
                            // builder, and the loop moves on to the next element, so one failure
                            // does not stop the report.
                            IElementNodeHotSpotLocation[] nodeHotSpotLocations = weldPart.GetHotSpotLocation(HotSpotLocationFinder.Model, elemId);
                            strBuilder.AppendLine($"{step}{step} Elem Id = {elemId}: [");
                            if (nodeHotSpotLocations != null)
                            {
                                strBuilder.AppendLine($"{step}{step}{step} {nodeHotSpotLocations[0]}");
                                strBuilder.AppendLine($"{step}{step}{step} {nodeHotSpotLocations[1]}");
                            }
                            else
                            {
                                strBuilder.AppendLine(step+step+step+" <null>");
                            }
                            strBuilder.AppendLine(step + step + " ]");

                        }
                        catch (Exception exception)
                        {
                            exceptionsStrBuilder.AppendLine($"Weld {weld.Id},  Weld Part {weldPart.Id},  Elem Id {elemId}:" + "  " + exception.Message);
                        }
                    }

                    strBuilder.AppendLine();
                }
                strBuilder.AppendLine();
            }

            rtbNearbyNodesToWeld.Text = string.Empty;
            // Collected exception messages follow the main report after two blank lines.
            rtbNearbyNodesToWeld.Text = strBuilder.ToString() + Environment.NewLine + Environment.NewLine + exceptionsStrBuilder.ToString();
        }

        private void btnPopulateTipsHsl_Click(object sender, EventArgs e)
        {
            // The tip finder does the allocation, and AddTipNodesInfo then reads the
            // TipHotSpotLocations that the allocation left on each weld.
            TipHotSpotLocationFinder.LocateHotSpotLocationsOnWelds();
            rtbNearbyNodesToWeld.Text = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            AddTipNodesInfo(strBuilder);
            rtbNearbyNodesToWeld.Text = strBuilder.ToString();
        }


        /// <summary>
        /// Writes one line per location, sorted by weld node id: the weld node followed by its
        /// adjacent nodes, with a null adjacent node printing as empty. Lines are appended to the
        /// box one at a time.
        /// </summary>
        private void ShowNearbyWeldNodeNodes()
        {
            rtbNearbyNodesToWeld.Text = string.Empty;
            List<int> nodeIdstoShow = new List<int>();
            var hslList = HotSpotLocationFinder.AllHotSpotLocationsOnModel.OrderBy(hsl => hsl.WeldNodeId);
            foreach (IHotSpotLocation hsl in hslList)
            {
                string nodesStr = $"{hsl.WeldNodeId}  ";
                nodeIdstoShow.Add(hsl.WeldNodeId);
                for (int i = 0; i < hsl.AdjacentNodes.Count; i++)
                {
                    nodesStr += hsl.AdjacentNodes[i]?.ToString() + " ";
                }
                rtbNearbyNodesToWeld.Text += nodesStr + Environment.NewLine;
            }
        }
        
        /// <summary>
        /// Groups the output by weld id, and each candidate prints as "weldNode -&gt; [adj adj ]"
        /// using the adjacent nodes' own string form.
        /// </summary>
        private void ShowWeldCandidatePairs()
        {
            rtbNearbyNodesToWeld.Text = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            var step = "   ";
            foreach (var entry in HotSpotLocationFinder.CandidateHsls)
            {
                strBuilder.AppendLine($"Weld Id: {entry.Key}");
                foreach (IHotSpotLocation hsl in entry.Value)
                {
                    strBuilder.Append($"{step}{hsl.WeldNodeId} -> [");
                    foreach (IAdjacentNode adjacentNode in hsl.AdjacentNodes)
                    {
                        strBuilder.Append($"{adjacentNode} ");
                    }

                    strBuilder.AppendLine("]");
                }
            }
            
            rtbNearbyNodesToWeld.Text = strBuilder.ToString();
        }

        #region Print HSLs

        private void AddWeldPartsInfo(StringBuilder strBuilder)
        {
            string step = "    ";
            foreach (IWeld weld in HotSpotLocationFinder.WeldFinder.Welds)
            {
                strBuilder.AppendLine($"Weld : {weld.Id}");
                foreach (IWeldPart weldPart in weld.WeldParts)
                {
                    // A weld part with null or empty HotSpotNodesData is marked as problematic
                    // instead of listed; otherwise each key is printed with the first two values
                    // of its entry.
                    if (weldPart.HotSpotNodesData == null || weldPart.HotSpotNodesData.Count == 0)
                    {
                        strBuilder.AppendLine($"{step} Weld Part : {weldPart.Id} " + "-- weld is PROBLEMATIC" );
                    }
                    else
                    {
                        strBuilder.AppendLine($"{step} Weld Part : {weldPart.Id}");
                        foreach (var entry in weldPart.HotSpotNodesData)
                        {
                            strBuilder.AppendLine(step + step + "  " + $"{entry.Key} -> {entry.Value[0]}, {entry.Value[1]}");
                        }
                    }
                }
                strBuilder.AppendLine();
            }
        }

        private void AddTipNodesInfo(StringBuilder strBuilder)
        {
            strBuilder.AppendLine();
            strBuilder.AppendLine("*** Tip HSLs ***");
            strBuilder.AppendLine();
            foreach (IWeld weld in HotSpotLocationFinder.WeldFinder.Welds)
            {
                // Welds without tip locations are skipped completely, with no blank separator
                // line.
                if (weld.TipHotSpotLocations.Count > 0)
                {
                    foreach (IHotSpotLocation hsl in weld.TipHotSpotLocations)
                    {
                        strBuilder.AppendLine($"Weld: {weld.Id}" + "  " + $"Hsl: {hsl}");
                    }
                    strBuilder.AppendLine();
                }
            }
        }

        #endregion

        #region  Highlight Found Nodes

        /// <summary>
        /// Collects each location's weld node id followed by its adjacent node ids for one
        /// highlight call, without removing repeated ids.
        /// </summary>
        private void ShowAllNearbyWeldNodeNodesOnModel()
        {
            List<int> nearbyWeldNodeNodesList = new List<int>();
            for (int i = 0; i < HotSpotLocationFinder.AllHotSpotLocationsOnModel.Count; i++)
            {
                nearbyWeldNodeNodesList.Add(HotSpotLocationFinder.AllHotSpotLocationsOnModel[i].WeldNodeId);
                foreach (IAdjacentNode adjacentNode in HotSpotLocationFinder.AllHotSpotLocationsOnModel[i].AdjacentNodes)
                {
                    nearbyWeldNodeNodesList.Add(adjacentNode.Id);
                }
            }

            Context.Get().FemApplication().HighlightEntities(MeshType.Node, nearbyWeldNodeNodesList.ToArray(), null);
        }
        #endregion

        #region Code generated by the Windows Forms Designer

        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer-owned components are released only on an explicit dispose, not when called
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rtbNearbyNodesToWeld = new System.Windows.Forms.RichTextBox();
            this.btnChooseNode = new System.Windows.Forms.Button();
            this.btnPopulate = new System.Windows.Forms.Button();
            this.btnPrintElemsNodesHsl = new System.Windows.Forms.Button();
            this.btnPopulateTipsHsl = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rtbNearbyNodesToWeld
            // 
            this.rtbNearbyNodesToWeld.Location = new System.Drawing.Point(12, 12);
            this.rtbNearbyNodesToWeld.Name = "rtbNearbyNodesToWeld";
            this.rtbNearbyNodesToWeld.Size = new System.Drawing.Size(470, 504);
            this.rtbNearbyNodesToWeld.TabIndex = 0;
            this.rtbNearbyNodesToWeld.Text = "";
            // 
            // btnChooseNode
            // 
            this.btnChooseNode.Location = new System.Drawing.Point(488, 12);
            this.btnChooseNode.Name = "btnChooseNode";
            this.btnChooseNode.Size = new System.Drawing.Size(118, 57);
            this.btnChooseNode.TabIndex = 1;
            this.btnChooseNode.Text = "Select Node";
            this.btnChooseNode.UseVisualStyleBackColor = true;
            this.btnChooseNode.Click += new System.EventHandler(this.btnChooseNode_Click);
            // 
            // btnPopulate
            // 
            this.btnPopulate.Location = new System.Drawing.Point(488, 75);
            this.btnPopulate.Name = "btnPopulate";
            this.btnPopulate.Size = new System.Drawing.Size(118, 57);
            this.btnPopulate.TabIndex = 2;
            this.btnPopulate.Text = "Populate Regular HLSs";
            this.btnPopulate.UseVisualStyleBackColor = true;
            this.btnPopulate.Click += new System.EventHandler(this.btnPopulate_Click);
            // 
            // btnPrintElemsNodesHsl
            // 
            this.btnPrintElemsNodesHsl.Location = new System.Drawing.Point(488, 201);
            this.btnPrintElemsNodesHsl.Name = "btnPrintElemsNodesHsl";
            this.btnPrintElemsNodesHsl.Size = new System.Drawing.Size(118, 57);
            this.btnPrintElemsNodesHsl.TabIndex = 3;
            this.btnPrintElemsNodesHsl.Text = "Print Element-Node-HSL";
            this.btnPrintElemsNodesHsl.UseVisualStyleBackColor = true;
            this.btnPrintElemsNodesHsl.Click += new System.EventHandler(this.btnPrintElemsNodesHsl_Click);
            // 
            // btnPopulateTipsHsl
            // 
            this.btnPopulateTipsHsl.Location = new System.Drawing.Point(488, 138);
            this.btnPopulateTipsHsl.Name = "btnPopulateTipsHsl";
            this.btnPopulateTipsHsl.Size = new System.Drawing.Size(118, 57);
            this.btnPopulateTipsHsl.TabIndex = 4;
            this.btnPopulateTipsHsl.Text = "Populate Tip HLSs";
            this.btnPopulateTipsHsl.UseVisualStyleBackColor = true;
            this.btnPopulateTipsHsl.Click += new System.EventHandler(this.btnPopulateTipsHsl_Click);
            // 
            // NearbyNodesFinderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(618, 528);
            this.Controls.Add(this.btnPopulateTipsHsl);
            this.Controls.Add(this.btnPrintElemsNodesHsl);
            this.Controls.Add(this.btnPopulate);
            this.Controls.Add(this.btnChooseNode);
            this.Controls.Add(this.rtbNearbyNodesToWeld);
            this.Name = "NearbyNodesFinderForm";
            this.Text = "NearbyNodesFinder";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
