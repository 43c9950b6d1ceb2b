/*
 * DoubleTurnout is a turnout piece driven by two accessory addresses. CreateDefaults builds four
 * accessory commands with actions "1" to "4", and GetFunctions and GetResources describe the same
 * four positions in the same order; GetOutputs pairs their states by output slot. CreateDefaults
 * and GetOutputs read Addresses[0] and Addresses[1], so these must be filled first. The piece
 * cannot rotate or be start or target, and Render draws a fixed pattern of segments.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    internal partial class DoubleTurnout : Item
    {


        // Create default commands
        public override void CreateDefaults()
        {
            // Defaults and Slaves start empty; Commands gets two commands per address, in the
            // order the states appear in GetOutputs.
            Commands = new List<Command>();
            Defaults = new List<Command>();
            Slaves = new List<Command>();
            Command command = new Command();
            command.Action = "1";
            command.State = DigitalCommand.DoubleTurnoutNormalN;
            // The "Accessory" type is what ExchangeOutputs filters on.
            command.Type = "Accessory";
            command.Address = Addresses[0];
            Commands.Add(command);
            command = new Command();
            command.Action = "2";
            command.State = DigitalCommand.DoubleTurnoutReverseN;
            command.Type = "Accessory";
            command.Address = Addresses[0];
            Commands.Add(command);
            command = new Command();
            command.Action = "3";
            command.State = DigitalCommand.DoubleTurnoutNormalE;
            command.Type = "Accessory";
            // The third and fourth commands use the second address; for example, Addresses {12,
            // 13} puts commands 1 and 2 on 12 and commands 3 and 4 on 13. Commands keep the
            // address read at this moment, so later address edits need another CreateDefaults
            // call.
            command.Address = Addresses[1];
            Commands.Add(command);
            command = new Command();
            command.Action = "4";
            command.State = DigitalCommand.DoubleTurnoutReverseE;
            command.Type = "Accessory";
            command.Address = Addresses[1];
            Commands.Add(command);
        }

        // Get functions
        public override string[] GetFunctions()
        {
            // Four labels in output order, from keys DoubleTurnoutW, DoubleTurnoutG,
            // DoubleTurnoutE and DoubleTurnoutG again, so the second and fourth entries show the
            // same text.
            string[] results = new string[4];
            results[0] = Localizer.GetText("DoubleTurnoutW", "Links", "Links");
            results[1] = Localizer.GetText("DoubleTurnoutG", "Rechts", "Rechts");
            results[2] = Localizer.GetText("DoubleTurnoutE", "Rechts", "Rechts");
            results[3] = Localizer.GetText("DoubleTurnoutG", "Rechts", "Rechts");
            return results;
        }

        // Get resources
        public override string[] GetResources()
        {
            // Image paths in the same order as the states from GetOutputs.
            string[] results = new string[4];
            results[0] = "railtech/turnout/left.png";
            results[1] = "railtech/turnout/left-right.png";
            results[2] = "railtech/turnout/right.png";
            results[3] = "railtech/turnout/right-left.png";
            return results;
        }

        // Render item
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            // Render items
            if (mode == RenderMode.Active)
            {
                // Draws seven segments: a horizontal line through the centre, four half-size legs
                // from the centre toward the corners, and two legs joining the ends to corners.
                // Only two legs change pen: with itemSize 20, (0,0)-(10,-10) uses LinePen2 on
                // route 0 and (0,0)-(-10,-10) uses it on route 1. Any other route leaves every
                // segment in LinePen. Halves use integer division, so itemSize 21 gives 10.
                graphics.DrawLine(GlobalSettings.LinePen, -itemSize, 0, itemSize, 0);
                graphics.DrawLine(GlobalSettings.LinePen, 0, 0, -itemSize / 2, itemSize / 2);
                if (route == 0)
                    graphics.DrawLine(GlobalSettings.LinePen2, 0, 0, itemSize / 2, -itemSize / 2);
                else
                    graphics.DrawLine(GlobalSettings.LinePen, 0, 0, itemSize / 2, -itemSize / 2);
                graphics.DrawLine(GlobalSettings.LinePen, itemSize, 0, itemSize / 2, itemSize / 2);
                graphics.DrawLine(GlobalSettings.LinePen, 0, 0, itemSize / 2, itemSize / 2);
                if (route == 1)
                    graphics.DrawLine(GlobalSettings.LinePen2, 0, 0, -itemSize / 2, -itemSize / 2);
                else
                    graphics.DrawLine(GlobalSettings.LinePen, 0, 0, -itemSize / 2, -itemSize / 2);
                graphics.DrawLine(GlobalSettings.LinePen, -itemSize, 0, -itemSize / 2, -itemSize / 2);
            }
            else
            {
                // Scan and other modes draw the same seven segments in the LinePen2 or LinePen
                // family, gray when selected.
                if (mode == RenderMode.Scan)
                {
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, -itemSize, 0, itemSize, 0);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, 0, 0, -itemSize / 2, itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, 0, 0, itemSize / 2, -itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, itemSize, 0, itemSize / 2, itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, 0, 0, itemSize / 2, itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, 0, 0, -itemSize / 2, -itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, -itemSize, 0, -itemSize / 2, -itemSize / 2);
                }
                else
                {
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, -itemSize, 0, itemSize, 0);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, 0, 0, -itemSize / 2, itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, 0, 0, itemSize / 2, -itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, itemSize, 0, itemSize / 2, itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, 0, 0, itemSize / 2, itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, 0, 0, -itemSize / 2, -itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, -itemSize, 0, -itemSize / 2, -itemSize / 2);
                }
                // Six further segments in FontPen are drawn on top, including a vertical line at x
                // = -itemSize/2 that the track segments do not have.
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, itemSize, 0, -itemSize, 0);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, itemSize, 0, itemSize / 2, -itemSize / 2);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, -itemSize / 2, -itemSize / 2, 0, 0);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, 0, 0, itemSize / 2, itemSize / 2);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, -itemSize, 0, -itemSize / 2, -itemSize / 2);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, -itemSize / 2, -itemSize / 2, -itemSize / 2, itemSize / 2);
            }
            if (editMode)
            {
                // Narrow closed outline two pixels wide along the y axis, from -itemSize-20 to
                // itemSize+20, for example -40 to 40 for itemSize 20; the last point repeats the
                // first.
                List<PointF> points = new List<PointF>();
                points.Add(new PointF(1, itemSize + 20));
                points.Add(new PointF(1, itemSize + 4));
                points.Add(new PointF(1, itemSize));
                points.Add(new PointF(1, -itemSize));
                points.Add(new PointF(1, -itemSize - 4));
                points.Add(new PointF(1, -itemSize - 20));
                points.Add(new PointF(-1, -itemSize - 20));
                points.Add(new PointF(-1, -itemSize - 4));
                points.Add(new PointF(-1, -itemSize));
                points.Add(new PointF(-1, itemSize));
                points.Add(new PointF(-1, itemSize + 4));
                points.Add(new PointF(-1, itemSize + 20));
                points.Add(new PointF(1, itemSize + 20));
                graphics.DrawLines(Background.EditPen, points.ToArray());
            }
        }


    }

}
