/*
 * Turnout is a single turnout on one accessory address with two positions. CreateDefaults builds
 * two accessory commands, and GetOutputs, GetFunctions and GetResources describe the same two
 * positions in the same order, with images chosen by rotation. The piece rotates in 90 degree
 * steps, can be start or target and takes no direction. Render highlights the segments selected by
 * route.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    internal class Turnout : Item
    {


        // Ctor
        public Turnout(Workspace parent)
        {
            // Neither constructor sets Type or calls CreateDefaults; Type comes only from a clone
            // through Assign.
            SetParent(parent);
        }

        // Ctor
        public Turnout(Workspace parent, Item clone)
        {
            SetParent(parent);
            Assign(clone);
        }


        // Create default commands
        public override void CreateDefaults()
        {
            // Addresses must be set first. Both commands use Addresses[0], with actions "1" and
            // "2" matching state Numbers 1 and 2 from GetOutputs. Defaults and Slaves start empty.
            Commands = new List<Command>();
            Defaults = new List<Command>();
            Slaves = new List<Command>();
            Command command = new Command();
            command.Action = "1";
            command.State = DigitalCommand.TurnoutNormalN;
            command.Type = "Accessory";
            command.Address = Addresses[0];
            Commands.Add(command);
            command = new Command();
            command.Action = "2";
            command.State = DigitalCommand.TurnoutReverseN;
            command.Type = "Accessory";
            command.Address = Addresses[0];
            Commands.Add(command);
        }

        // Get outputs
        public override Dictionary<int, List<DigitalState>> GetOutputs()
        {
            // A single key 0 holds both states, since only the first address is used.
            Dictionary<int, List<DigitalState>> results = new Dictionary<int, List<DigitalState>>();
            List<DigitalState> states = new List<DigitalState>();
            DigitalState state = new DigitalState();
            state.Number = 1;
            state.Address = Addresses[0];
            state.Command = DigitalCommand.TurnoutNormalN;
            // Names are the same for every rotation and only the image differs: the -0 image for
            // Rotation 0 and the -90 image for any other value, 180 included.
            if (Rotation == 0)
            {
                state.Name = Localizer.GetText("TurnoutNormal", "Normal", "Normal");
                state.Resource = "railtech/turnout/normal-0.png";
            }
            else
            {
                state.Name = Localizer.GetText("TurnoutNormal", "Normal", "Normal");
                state.Resource = "railtech/turnout/normal-90.png";
            }
            states.Add(state);
            state = new DigitalState();
            state.Number = 2;
            state.Address = Addresses[0];
            state.Command = DigitalCommand.TurnoutReverseN;
            if (Rotation == 0)
            {
                state.Name = Localizer.GetText("TurnoutReverse", "Reverse", "Reverse");
                state.Resource = "railtech/turnout/reverse-0.png";
            }
            else
            {
                state.Name = Localizer.GetText("TurnoutReverse", "Reverse", "Reverse");
                state.Resource = "railtech/turnout/reverse-90.png";
            }
            states.Add(state);
            results.Add(0, states);
            return results;
        }

        // Get functions
        public override string[] GetFunctions()
        {
            // Labels for the two positions in output order.
            string[] results = new string[2];
            results[0] = Localizer.GetText("TurnoutNormal", "Normal", "Normal");
            results[1] = Localizer.GetText("TurnoutReverse", "Reverse", "Reverse");
            return results;
        }

        // Get resources
        public override string[] GetResources()
        {
            string[] results = new string[2];
            // Same rotation rule as GetOutputs, so both lists stay aligned.
            if (Rotation == 0)
            {
                results[0] = "railtech/turnout/normal-0.png";
                results[1] = "railtech/turnout/reverse-0.png";
            }
            else
            {
                results[0] = "railtech/turnout/normal-90.png";
                results[1] = "railtech/turnout/reverse-90.png";
            }
            return results;
        }

        // Get commands by switch
        public override int CommandsBySwitch()
        {
            // Reports 1, as DoubleTurnout does; the base Item reports 0.
            return 1;
        }

        // Has rotation
        public override bool SupportsRotation()
        {
            return true;
        }

        // Has no directions
        public override bool SupportsDirection()
        {
            return false;
        }

        // Support start or target
        public override bool SupportsStartOrTarget()
        {
            return true;
        }

        // Rotate
        public override void Rotate()
        {
            // Steps 0, 90, 180 and back to 0, the same cycle as Track.
            Rotation += 90;
            if (Rotation >= 270)
                Rotation = 0;
        }

        // Label text
        public override string GetLabel()
        {
            // Only State decides the label.
            return State != ItemState.None ? "Aktiv" : "Info";
        }

        // Render
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            // Active mode draws four segments from the centre. With itemSize 20 and Rotation 0
            // they end at (-20,0), (20,10), (-20,10) and (20,0); at Rotation 90 they end at
            // (0,-20), (-10,10), (10,-10) and (0,20). The first two segments always use LinePen.
            if (mode == RenderMode.Active)
            {
                graphics.DrawLine(GlobalSettings.LinePen, Rotation == 90 ? 0 : -itemSize, Rotation == 90 ? -itemSize : 0, 0, 0);
                graphics.DrawLine(GlobalSettings.LinePen, 0, 0, Rotation == 90 ? -itemSize / 2 : itemSize, Rotation == 90 ? itemSize / 2 : itemSize / 2);
                // Route 1 highlights the third segment at Rotation 0 or 180, and route 0
                // highlights it at 90 or 270.
                if (route == 1 && (Rotation == 0 || Rotation == 180))
                    graphics.DrawLine(GlobalSettings.LinePen2, 0, 0, Rotation == 90 ? itemSize / 2 : -itemSize, Rotation == 90 ? -itemSize / 2 : itemSize / 2);
                else if (route == 0 && (Rotation == 90 || Rotation == 270))
                    graphics.DrawLine(GlobalSettings.LinePen2, 0, 0, Rotation == 90 ? itemSize / 2 : -itemSize, Rotation == 90 ? -itemSize / 2 : itemSize / 2);
                else
                    graphics.DrawLine(GlobalSettings.LinePen, 0, 0, Rotation == 90 ? itemSize / 2 : -itemSize, Rotation == 90 ? -itemSize / 2 : itemSize / 2);
                // Route 0 highlights the last segment at Rotation 0 or 180, and route 1 at 90 or
                // 270, so each route highlights one of the two branches.
                if (route == 0 && (Rotation == 0 || Rotation == 180))
                    graphics.DrawLine(GlobalSettings.LinePen2, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0, 0, 0);
                else if (route == 1 && (Rotation == 90 || Rotation == 270))
                    graphics.DrawLine(GlobalSettings.LinePen2, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0, 0, 0);
                else
                    graphics.DrawLine(GlobalSettings.LinePen, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0, 0, 0);
            }
            else
            {
                // Scan and other modes draw the same four segments in the LinePen2 or LinePen
                // family, gray when selected, then four FontPen lines on top.
                if (mode == RenderMode.Scan)
                {
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, Rotation == 90 ? 0 : -itemSize, Rotation == 90 ? -itemSize : 0, 0, 0);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, 0, 0, Rotation == 90 ? itemSize / 2 : -itemSize, Rotation == 90 ? -itemSize / 2 : itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, 0, 0, Rotation == 90 ? -itemSize / 2 : itemSize, Rotation == 90 ? itemSize / 2 : itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0, 0, 0);
                }
                else
                {
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, Rotation == 90 ? 0 : -itemSize, Rotation == 90 ? -itemSize : 0, 0, 0);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, 0, 0, Rotation == 90 ? itemSize / 2 : -itemSize, Rotation == 90 ? -itemSize / 2 : itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, 0, 0, Rotation == 90 ? -itemSize / 2 : itemSize, Rotation == 90 ? itemSize / 2 : itemSize / 2);
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0, 0, 0);
                }
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, Rotation == 90 ? -itemSize / 2 : -itemSize, Rotation == 90 ? itemSize / 2 : itemSize, Rotation == 90 ? -itemSize / 2 : itemSize, Rotation == 90 ? itemSize / 2 : itemSize);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, Rotation == 90 ? itemSize / 2 : -itemSize, Rotation == 90 ? -itemSize / 2 : -itemSize, Rotation == 90 ? -itemSize / 2 : itemSize, Rotation == 90 ? itemSize / 2 : -itemSize);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, 0, 0, Rotation == 90 ? -itemSize / 2 : -itemSize, Rotation == 90 ? itemSize / 2 : itemSize / 2);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, Rotation == 90 ? itemSize : 0, Rotation == 90 ? 0 : itemSize, 0, 0);
            }
            if (editMode)
            {
                // Thirteen-point outline around the diagonal whose x values are the same for every
                // rotation, with only y changing; for example, itemSize 20 at Rotation 0 starts
                // (-22,-18), (-22,-24), (-20,0), (20,0). The last two points repeat the first,
                // closing the outline.
                List<PointF> points = new List<PointF>();
                points.Add(new PointF(Rotation == 90 ? 0 - itemSize - 2 : 0 - itemSize - 2, Rotation == 90 ? -itemSize - 20 : -itemSize + 2));
                points.Add(new PointF(Rotation == 90 ? 0 - itemSize - 2 : 0 - itemSize - 2, Rotation == 90 ? -itemSize - 4 : -itemSize - 4));
                points.Add(new PointF(Rotation == 90 ? 0 - itemSize : 0 - itemSize, Rotation == 90 ? -itemSize : 0));
                points.Add(new PointF(Rotation == 90 ? 0 + itemSize : 0 + itemSize, Rotation == 90 ? itemSize : 0));
                points.Add(new PointF(Rotation == 90 ? 0 + itemSize + 2 : 0 + itemSize + 2, Rotation == 90 ? itemSize + 4 : itemSize + 4));
                points.Add(new PointF(Rotation == 90 ? 0 + itemSize + 2 : 0 + itemSize + 2, Rotation == 90 ? itemSize + 20 : itemSize - 2));
                points.Add(new PointF(Rotation == 90 ? 0 + itemSize - 2 : 0 + itemSize - 2, Rotation == 90 ? itemSize + 20 : itemSize - 2));
                points.Add(new PointF(Rotation == 90 ? 0 + itemSize - 2 : 0 + itemSize - 2, Rotation == 90 ? itemSize + 4 : itemSize + 4));
                points.Add(new PointF(Rotation == 90 ? 0 + itemSize : 0 + itemSize, Rotation == 90 ? itemSize : 0));
                points.Add(new PointF(Rotation == 90 ? 0 - itemSize : 0 - itemSize, Rotation == 90 ? -itemSize : 0));
                points.Add(new PointF(Rotation == 90 ? 0 - itemSize - 2 : 0 - itemSize - 2, Rotation == 90 ? -itemSize - 4 : -itemSize - 4));
                points.Add(new PointF(Rotation == 90 ? 0 - itemSize - 2 : 0 - itemSize - 2, Rotation == 90 ? -itemSize - 20 : -itemSize + 2));
                points.Add(new PointF(Rotation == 90 ? 0 - itemSize - 2 : 0 - itemSize - 2, Rotation == 90 ? -itemSize - 20 : -itemSize + 2));
                graphics.DrawLines(Background.EditPen, points.ToArray());
            }
        }
    }

}
