/*
 * Draws a signal addon either as a large preview picture or as a small track-plan symbol whose
 * lamps follow the route command. GetSignalColors turns the route number and an action code into
 * an array of lamp brushes. The code is the first command of the owning item or, for a linked
 * approach signal, of its linked main signal's item. The View branch of Render picks a layout from
 * SignalType and Parent.Rotation and paints each lamp from a fixed index of that array. The
 * Preview branch uses fixed colours and ignores the route. Both branches read shared settings from
 * Globals, plus Infos, Slaves and Parent.Commands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class Signal : Addon
    {

        /// <summary>
        /// Maps this signal's state for one route to lamp brushes, in the index order Render reads
        /// them. The action code comes from Parent.Commands[0].Action and falls back to "FB0" when
        /// the item has no command. The returned array holds at least four brushes, so Render can
        /// read indices 0 to 3 for any signal type. Example: a main signal whose item's first
        /// command is "FB2" yields Orange, Black, Green, then a Black added by the final else
        /// branch further down.
        /// </summary>
        private Brush[] GetSignalColors(int route)
        {
            // The position of a brush in this list, not the brush itself, decides which painted
            // lamp gets it, so the Add order in each case below must match the lamp indices used
            // in Render.
            List<Brush> signalColors = new List<Brush>();

            // A route of zero or below counts as no route set. Whatever the type, the padding loop
            // at the end leaves exactly four black brushes here, so every lamp is painted dark.
            if (route <= 0)
            {
                signalColors.Add(Brushes.Black);
                if (SignalType == SignalType.Main || SignalType == SignalType.Approach)
                {
                    signalColors.Add(Brushes.Black);
                    signalColors.Add(Brushes.Black);
                }
                if (SignalType == SignalType.Approach)
                    signalColors.Add(Brushes.Black);
            }
            else
            {

                // Fallback action used when the item carries no command. For a main signal it
                // makes lamp 1 red, and for an approach signal it makes lamps 0 and 1 yellow.
                string signalAction = "FB0";
                // Only the first command is consulted; any later commands in the list have no
                // effect on the colours.
                if (Parent.Commands != null && Parent.Commands.Count > 0)
                    signalAction = Parent.Commands[0].Action;

                // A linked approach signal shows the aspect of its main signal. The main signal is
                // looked up among the grandparent's main-type signals by LinkedUid, and the first
                // command of that signal's item replaces this one's action.
                if (SignalType == SignalType.Approach && LinkedTo)
                {
                    Signal mainSignal = Parent.Parent.TypedSignals(SignalType.Main)
                        .FirstOrDefault(x => x.Uid == LinkedUid);
                    // If no main signal matches LinkedUid, or the matched signal's item has no
                    // command, the action found above is kept: this item's own first command or
                    // "FB0".
                    if (mainSignal != null)
                    {
                        if (mainSignal.Parent.Commands != null && mainSignal.Parent.Commands.Count > 0)
                            signalAction = mainSignal.Parent.Commands[0].Action;
                    }
                }

                // Each main case adds three brushes for lamps 0 to 2. An action code not listed
                // here adds nothing in this switch, so after the later else branch and the padding
                // the signal shows all dark.
                if (SignalType == SignalType.Main)
                {
                    switch (signalAction)
                    {
                        // FB0 lights only the middle lamp, index 1, red.
                        case "FB0":
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Red);
                            signalColors.Add(Brushes.Black);
                            break;
                        // FB1 and FB3 give the same main aspect, a green third lamp; they differ
                        // only on an approach signal.
                        case "FB1":
                        case "FB3":
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Green);
                            break;
                        // FB2 lights lamp 0 orange together with the green third lamp.
                        case "FB2":
                            signalColors.Add(Brushes.Orange);
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Green);
                            break;
                    }
                }

                // Approach cases add four brushes, one per lamp index 0 to 3. The if-else chain
                // for shunting signals below ends in an else that also runs for main and approach
                // signals. A listed approach action therefore gets a fifth black entry, and Render
                // reads only the first four.
                if (SignalType == SignalType.Approach)
                {
                    switch (signalAction)
                    {
                        // FB0 lights lamps 0 and 1 yellow. The code comes from the fallback or
                        // from the linked main signal.
                        case "FB0":
                            signalColors.Add(Brushes.Yellow);
                            signalColors.Add(Brushes.Yellow);
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Black);
                            break;
                        // FB1 lights lamps 2 and 3 green. FB2 lights lamp 0 yellow and lamp 3
                        // green, and FB3 lights lamp 0 yellow with lamps 2 and 3 green.
                        case "FB1":
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Green);
                            signalColors.Add(Brushes.Green);
                            break;
                        case "FB2":
                            signalColors.Add(Brushes.Yellow);
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Green);
                            break;
                        case "FB3":
                            signalColors.Add(Brushes.Yellow);
                            signalColors.Add(Brushes.Black);
                            signalColors.Add(Brushes.Green);
                            signalColors.Add(Brushes.Green);
                            break;
                    }
                }

                // Shunting signals get one brush, which Render reads as index 0. The branch order
                // matters: a linked signal outside shunting mode is handled here and never reaches
                // the last-item check below, while in shunting mode the linked flag is ignored.
                if (SignalType == SignalType.Shunting && LinkedTo && !Globals.ShuntingMode)
                {
                    // Only FB1 lights this linked shunting lamp green. FB0 and FB5 add black, and
                    // any other action adds nothing, so the padding leaves the lamp dark.
                    switch (signalAction)
                    {
                        case "FB1":
                            signalColors.Add(Brushes.Green);
                            break;
                        case "FB0":
                        case "FB5":
                            signalColors.Add(Brushes.Black);
                            break;
                    }
                }

                else if (SignalType == SignalType.Shunting && Globals.ShuntingMode)
                {
                    // In shunting mode FB5 shows yellow, FB1 green and FB0 dark. Other actions add
                    // nothing and end dark after padding.
                    switch (signalAction)
                    {
                        case "FB0":
                            signalColors.Add(Brushes.Black);
                            break;
                        case "FB1":
                            signalColors.Add(Brushes.Green);
                            break;
                        case "FB5":
                            signalColors.Add(Brushes.Yellow);
                            break;
                    }
                }

                else if (SignalType == SignalType.Shunting && !Globals.ShuntingMode && Parent.Parent.IsLastItemInRoute(route, Parent))
                {
                    // An unlinked shunting signal outside shunting mode turns red only when its
                    // item is the last item of this route and the action is FB0. Any other action
                    // adds nothing here.
                    if (signalAction == "FB0")
                        signalColors.Add(Brushes.Red);
                }
                else
                {
                    // Reached by every main and approach signal after its switch, and by an
                    // unlinked shunting signal outside shunting mode whose item is not last in the
                    // route. That shunting signal therefore shows dark.
                    signalColors.Add(Brushes.Black);
                }
            }

            // Lamps that the action gives no colour stay dark
            while (signalColors.Count < 4)
                signalColors.Add(Brushes.Black);
            // The length is four, or five for an approach signal with a listed action, as traced
            // above.
            return signalColors.ToArray();
        }

        /// <summary>
        /// Draws this signal into area. Preview paints a large fixed-colour picture placed relative
        /// to area. View paints a small head whose shape and offsets depend on SignalType and
        /// Parent.Rotation, with lamp colours from GetSignalColors(route), then optional labels and
        /// a slave marker. The two mode blocks are separate ifs on the same value, so at most one
        /// runs, and a mode other than these two draws nothing.
        /// </summary>
        public override void Render(Graphics graphics, RenderMode mode, Rectangle area, int route)
        {
            if (mode == RenderMode.Preview)
            {
                // The white fill and dark grey frame are drawn for every signal type first, so the
                // type-specific shapes are painted over a plain background.
                graphics.FillRectangle(Brushes.White, area);
                Pen framePen = new Pen(Brushes.DarkGray) { Width = 1.5f };
                graphics.DrawRectangle(framePen, area);

                // Horizontal middle of area; every preview shape is placed relative to it, so the
                // picture stays centred whatever the width.
                int centerX = area.X + area.Width / 2;

                // Main signal preview: post, mast, backplate, id plate and a lamp box whose size
                // depends on Functions.
                if (SignalType == SignalType.Main)
                {
                    // post
                    Rectangle postRect = new Rectangle(centerX - 20, area.Height - 50, 40, 30);
                    graphics.FillRectangle(Brushes.DarkGray, postRect);
                    Pen postPen = new Pen(Brushes.Black) { Width = 2f };
                    graphics.DrawRectangle(postPen, postRect);

                    Pen pen = new Pen(Brushes.Black) { Width = 1f };

                    // main part
                    Rectangle mainRect = new Rectangle(centerX - 8, area.Y + 30, 16, area.Height - 81);
                    // The post, backplate and mast height come from area.Height, while the mast
                    // top and lamp box use area.Y + 30. With area.Y = 0 and a height of 400, the
                    // mast runs from y 30 to 349, the post from 350 to 380 and the backplate from
                    // 270 to 300.
                    graphics.FillRectangle(Brushes.LightGray, mainRect);

                    // bottom backplate
                    Rectangle backBottomRect = new Rectangle(centerX - 12, area.Height - 130, 24, 30);
                    graphics.FillRectangle(Brushes.DarkGray, backBottomRect);
                    graphics.DrawRectangle(pen, backBottomRect);

                    // id plate
                    Rectangle idPlateRect = new Rectangle(centerX - 11, 250, 22, 20);
                    // The id plate's y of 250 is fixed, not derived from area. In the 400 px
                    // example it ends at 270, just where the backplate begins.
                    graphics.FillRectangle(Brushes.White, idPlateRect);
                    graphics.DrawRectangle(pen, idPlateRect);

                    StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                    // When Infos is null or lacks a "LABEL" key, an asterisk is printed instead.
                    string label = Infos != null && Infos.ContainsKey("LABEL") ? Infos["LABEL"] : "*";
                    graphics.DrawString(label, new Font("Arial", 8), Brushes.Black, idPlateRect, format);

                    // top lightboxes
                    Pen lightboxPen = new Pen(Brushes.Black) { Width = 3f };
                    // Functions selects the lamp box: 2, 3 or 4 lamps in a box 70, 105 or 140 px
                    // tall, 35 px more per extra lamp. Any other value draws no lamp box. The
                    // preview colours are fixed and ignore the route.
                    if (Functions == 2)
                    {
                        GraphicsPath lightboxRoundRect = MyGraphics.RoundedRect(new Rectangle(centerX - 15, area.Y + 30, 30, 70), 6);
                        graphics.FillPath(Brushes.White, lightboxRoundRect);
                        graphics.DrawPath(lightboxPen, lightboxRoundRect);
                        int lightX = centerX - 10;
                        // Lamp tops are 30 + 17 - 7 = 40 px and 100 - 17 - 13 = 70 px below
                        // area.Y. The 20 px green and red lamps therefore sit inside the box
                        // spanning 30 to 100.
                        int lightMidY = area.Y + 30 + 17 - 7;
                        int lightBottomY = area.Y + 100 - 17 - 13;
                        graphics.FillEllipse(Brushes.Green, new Rectangle(lightX, lightMidY, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightMidY, 20, 20));
                        graphics.FillEllipse(Brushes.Red, new Rectangle(lightX, lightBottomY, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightBottomY, 20, 20));
                    }
                    if (Functions == 3)
                    {
                        GraphicsPath lightboxRoundRect = MyGraphics.RoundedRect(new Rectangle(centerX - 15, area.Y + 30, 30, 105), 6);
                        graphics.FillPath(Brushes.White, lightboxRoundRect);
                        graphics.DrawPath(lightboxPen, lightboxRoundRect);
                        int lightX = centerX - 10;
                        // Lamp tops are 40, 72 and 105 px below area.Y (30+17-7, 30+52-10,
                        // 135-17-13), inside a box from 30 to 135, coloured green, red and orange
                        // from top to bottom.
                        int lightTopY = area.Y + 30 + 17 - 7;
                        int lightAltY = area.Y + 30 + 52 - 10;
                        int lightBottomY = area.Y + 135 - 17 - 13;
                        graphics.FillEllipse(Brushes.Green, new Rectangle(lightX, lightTopY, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightTopY, 20, 20));
                        graphics.FillEllipse(Brushes.Red, new Rectangle(lightX, lightAltY, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightAltY, 20, 20));
                        graphics.FillEllipse(Brushes.Orange, new Rectangle(lightX, lightBottomY, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightBottomY, 20, 20));
                    }
                    if (Functions == 4)
                    {
                        GraphicsPath lightboxRoundRect = MyGraphics.RoundedRect(new Rectangle(centerX - 15, area.Y + 30, 30, 140), 6);
                        graphics.FillPath(Brushes.White, lightboxRoundRect);
                        graphics.DrawPath(lightboxPen, lightboxRoundRect);
                        int lightX = centerX - 10;
                        // These are the same first three lamps as in the three-lamp box, plus a
                        // fourth green lamp at 170 - 17 - 13 = 140 inside a box ending at 170.
                        int lightTopY = area.Y + 30 + 17 - 7;
                        int lightAlt1Y = area.Y + 30 + 52 - 10;
                        int lightAlt2Y = area.Y + 135 - 17 - 13;
                        int lightBottomY = area.Y + 170 - 17 - 13;
                        graphics.FillEllipse(Brushes.Green, new Rectangle(lightX, lightTopY, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightTopY, 20, 20));
                        graphics.FillEllipse(Brushes.Red, new Rectangle(lightX, lightAlt1Y, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightAlt1Y, 20, 20));
                        graphics.FillEllipse(Brushes.Orange, new Rectangle(lightX, lightAlt2Y, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightAlt2Y, 20, 20));
                        graphics.FillEllipse(Brushes.Green, new Rectangle(lightX, lightBottomY, 20, 20));
                        graphics.DrawEllipse(lightboxPen, new Rectangle(lightX, lightBottomY, 20, 20));
                    }
                }

                // Approach preview: the same post, backplate and id plate as the main signal, but
                // the mast starts at area.Y + 150 and the lamps sit on a board instead of a
                // round-lamp box.
                if (SignalType == SignalType.Approach)
                {
                    // post
                    Rectangle postRect = new Rectangle(centerX - 20, area.Height - 50, 40, 30);
                    graphics.FillRectangle(Brushes.DarkGray, postRect);
                    Pen postPen = new Pen(Brushes.Black) { Width = 2f };
                    graphics.DrawRectangle(postPen, postRect);

                    Pen pen = new Pen(Brushes.Black) { Width = 1f };

                    // main part
                    Rectangle mainRect = new Rectangle(centerX - 8, area.Y + 150, 16, area.Height - 201);
                    graphics.FillRectangle(Brushes.LightGray, mainRect);

                    // bottom backplate
                    Rectangle backBottomRect = new Rectangle(centerX - 12, area.Height - 130, 24, 30);
                    graphics.FillRectangle(Brushes.DarkGray, backBottomRect);
                    graphics.DrawRectangle(pen, backBottomRect);

                    // id plate
                    Rectangle idPlateRect = new Rectangle(centerX - 11, 250, 22, 20);
                    graphics.FillRectangle(Brushes.White, idPlateRect);
                    graphics.DrawRectangle(pen, idPlateRect);

                    StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                    string label = Infos != null && Infos.ContainsKey("LABEL") ? Infos["LABEL"] : "*";
                    graphics.DrawString(label, new Font("Arial", 8), Brushes.Black, idPlateRect, format);

                    // top lightboxes
                    int ledBoardHeight = 60;
                    // The board is 60 px high and Math.Round(60 * 1.0625) = Math.Round(63.75) = 64
                    // px wide.
                    int ledBoardWidth = (int)Math.Round(ledBoardHeight * 1.0625);
                    // Centred on centerX, a 64 px board starts 32 px left of the centre. It begins
                    // at the same height as the mast top, area.Y + 150, so it covers the mast's
                    // upper end.
                    Rectangle ledBoardRect = new Rectangle(centerX - ledBoardWidth / 2, area.Y + 150, ledBoardWidth, ledBoardHeight);
                    GraphicsPath ledBoardSigRect = MyGraphics.RoundedRect(ledBoardRect, 8);
                    graphics.FillPath(Brushes.Black, ledBoardSigRect);
                    Pen borderPen = new Pen(Brushes.White) { Width = 2f };
                    int borderPadding = 4;
                    // The white outline is inset 4 px on each side; for the 64 x 60 board it is 56
                    // x 52, starting at board X + 4, Y + 4.
                    Rectangle borderRect = new Rectangle(ledBoardRect.X, ledBoardRect.Y, ledBoardRect.Width, ledBoardRect.Height);
                    borderRect.X += borderPadding;
                    borderRect.Y += borderPadding;
                    borderRect.Width -= 2 * borderPadding;
                    borderRect.Height -= 2 * borderPadding;
                    GraphicsPath borderSigRect = MyGraphics.RoundedRect(borderRect, 4);
                    graphics.DrawPath(borderPen, borderSigRect);
                    int ledWidth = 14;
                    // Columns come from the quarter points: 64 / 4 = 16, so the left lamp starts
                    // at board X + 16 - 7 = 9 and the right at board X + 48 - 7 = 41, each 14 px
                    // wide.
                    int leftColumnX = ledBoardRect.X + (ledBoardRect.Width / 4) - ledWidth / 2;
                    int rightColumnX = ledBoardRect.X + (3 * (ledBoardRect.Width / 4)) - ledWidth / 2;
                    // Row tops are 8, 25 and 38 px below the board top; middleRowY is the lowest
                    // of the three.
                    int topRowY = ledBoardRect.Y + 8;
                    int bottomRowY = ledBoardRect.Y + 25;
                    int middleRowY = ledBoardRect.Y + 38;
                    // Four lamps are drawn: yellow at both top positions, green on the right in
                    // the 25 px row and green on the left in the 38 px row.
                    graphics.FillEllipse(Brushes.Yellow, new Rectangle(leftColumnX, topRowY, ledWidth, ledWidth));
                    graphics.FillEllipse(Brushes.Yellow, new Rectangle(rightColumnX, topRowY, ledWidth, ledWidth));
                    graphics.FillEllipse(Brushes.Green, new Rectangle(rightColumnX, bottomRowY, ledWidth, ledWidth));
                    graphics.FillEllipse(Brushes.Green, new Rectangle(leftColumnX, middleRowY, ledWidth, ledWidth));
                }

                // Shunting preview: a black shape from MyGraphics.RoundedChamferedRect with a 4 px
                // dark grey border, and three yellow lamps.
                if (SignalType == SignalType.Shunting)
                {
                    // pillar part
                    int width = 200;
                    // Math.Round(200 * 1.0625) is Math.Round(212.5), which the default
                    // round-half-to-even rule turns into 212.
                    int height = (int)Math.Round(width * 1.0625);
                    // The top is area.Height - 212 - 200, so the bottom lies 200 px above
                    // area.Height; with a height of 600 the shape spans y 188 to 400.
                    Rectangle shuntingRect = new Rectangle(centerX - width / 2, area.Height - height - 200, width, height);
                    Pen borderPen = new Pen(Brushes.DarkGray) { Width = 4f };
                    // The last argument is Math.Round(200 / 1.75) = Math.Round(114.28...) = 114.
                    GraphicsPath borderShuntingRect = MyGraphics.RoundedChamferedRect(shuntingRect, 8, (int)Math.Round(width / 1.75));
                    graphics.FillPath(Brushes.Black, borderShuntingRect);
                    graphics.DrawPath(borderPen, borderShuntingRect);

                    // lightboxes
                    int ledPadding = width / 8;
                    int ledDiameter = width / 5;
                    int leftColumnX = shuntingRect.X + ledPadding;
                    int rightColumnX = shuntingRect.X + width / 2 + ledPadding / 2;
                    int topRowY = shuntingRect.Y + 25;
                    // Rows are 25 px and 212 - 70 = 142 px below the shape's top.
                    int bottomRowY = shuntingRect.Y + height - 70;
                    // Lamps go at the top-left, bottom-right and bottom-left positions, each
                    // filled yellow and outlined with the same 4 px border pen.
                    graphics.FillEllipse(Brushes.Yellow, new Rectangle(leftColumnX, topRowY, ledDiameter, ledDiameter));
                    graphics.DrawEllipse(borderPen, new Rectangle(leftColumnX, topRowY, ledDiameter, ledDiameter));
                    graphics.FillEllipse(Brushes.Yellow, new Rectangle(rightColumnX, bottomRowY, ledDiameter, ledDiameter));
                    graphics.DrawEllipse(borderPen, new Rectangle(rightColumnX, bottomRowY, ledDiameter, ledDiameter));
                    graphics.FillEllipse(Brushes.Yellow, new Rectangle(leftColumnX, bottomRowY, ledDiameter, ledDiameter));
                    graphics.DrawEllipse(borderPen, new Rectangle(leftColumnX, bottomRowY, ledDiameter, ledDiameter));
                }
            }
            // Track-plan symbol. Every head branch matches exact Parent.Rotation values 0, 45,
            // 135, 180, 225 and 315. Any other rotation, such as 90, draws no head, although
            // labels and the slave marker below are still drawn.
            if (mode == RenderMode.View)
            {
                // Main head: a 24 x 10 plate with three 6 px lamps in a row, painted from indices
                // 0 to 2.
                if (SignalType == SignalType.Main)
                {
                    if (Parent.Rotation == 0)
                    {
                        int width = 24;
                        int height = 10;
                        // centerX here is the plate's left edge: the middle of area minus half the
                        // width. With area.X 0 and width 40 it is 20 - 12 = 8.
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + 7;

                        GraphicsPath roundRect;

                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // Colours are fetched on every draw, so the head reflects the commands
                        // present at the moment Render is called.
                        Brush[] signalColors = GetSignalColors(route);

                        // Lamps sit at 3, 10 and 17 px from the plate's left edge, 7 px apart and
                        // 2 px below its top.
                        graphics.FillEllipse(signalColors[0], new Rectangle(centerX + 3, backY + 2, 6, 6));
                        graphics.FillEllipse(signalColors[1], new Rectangle(centerX + 10, backY + 2, 6, 6));
                        graphics.FillEllipse(signalColors[2], new Rectangle(centerX + 17, backY + 2, 6, 6));
                    }

                    // Diagonal rotations build the plate and lamps unrotated near the bottom of
                    // area (backY = bottom - 17), then move them with a Matrix.
                    if (Parent.Rotation == 45)
                    {
                        int width = 24;
                        int height = 10;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath roundRect;
                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        Matrix backMatrix = new Matrix();
                        // Translate is called before RotateAt, but both prepend by default. Each
                        // point is therefore first rotated 45 degrees about the plate's top-left
                        // corner (centerX, backY) and then shifted by (14, -30).
                        backMatrix.Translate(14, -30);
                        backMatrix.RotateAt(45, new PointF(centerX, backY));
                        roundRect.Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // lightboxes
                        Matrix lightboxMatrix = new Matrix();
                        lightboxMatrix.Translate(14, -31);
                        lightboxMatrix.RotateAt(45, new PointF(centerX, backY));

                        // Each lamp is built as its own GraphicsPath so it can be transformed
                        // before filling; FillEllipse has no transform parameter.
                        Brush[] signalColors = GetSignalColors(route);
                        GraphicsPath lightboxPathAlt;

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 3, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 10, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[1], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 17, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[2], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 135)
                    {
                        int width = 24;
                        int height = 10;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath roundRect;
                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        Matrix backMatrix = new Matrix();
                        // This is the same build as at 45 degrees, but turned 135 degrees about
                        // the plate corner and shifted by (30, 0); the plate and lamps share this
                        // offset.
                        backMatrix.Translate(30, 0);
                        backMatrix.RotateAt(135, new PointF(centerX, backY));
                        roundRect.Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // lightboxes
                        Matrix lightboxMatrix = new Matrix();
                        lightboxMatrix.Translate(30, 0);
                        lightboxMatrix.RotateAt(135, new PointF(centerX, backY));

                        Brush[] signalColors = GetSignalColors(route);
                        GraphicsPath lightboxPathAlt;

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 3, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 10, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[1], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 17, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[2], lightboxPathAlt);
                    }

                    // At 180 degrees no matrix is used. The plate sits unrotated near the bottom
                    // of area, the lamps are one pixel further left (2, 9, 16) than at 0 degrees,
                    // and lamp 0 stays on the left.
                    if (Parent.Rotation == 180)
                    {
                        int width = 24;
                        int height = 10;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        GraphicsPath roundRect;

                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        Brush[] signalColors = GetSignalColors(route);

                        graphics.FillEllipse(signalColors[0], new Rectangle(centerX + 2, backY + 2, 6, 6));
                        graphics.FillEllipse(signalColors[1], new Rectangle(centerX + 9, backY + 2, 6, 6));
                        graphics.FillEllipse(signalColors[2], new Rectangle(centerX + 16, backY + 2, 6, 6));
                    }

                    if (Parent.Rotation == 225)
                    {
                        int width = 24;
                        int height = 10;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath roundRect;
                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        Matrix backMatrix = new Matrix();
                        backMatrix.Translate(-5, -8);
                        // For 225 degrees the matrix rotates by 45, not 225, with its own shift of
                        // (-5, -8) for the plate and (-6, -9) for the lamps. Lamp 0 therefore
                        // lands at the same end of the row as in the 45-degree case.
                        backMatrix.RotateAt(45, new PointF(centerX, backY));
                        roundRect.Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // lightboxes
                        Matrix lightboxMatrix = new Matrix();
                        lightboxMatrix.Translate(-6, -9);
                        lightboxMatrix.RotateAt(45, new PointF(centerX, backY));

                        Brush[] signalColors = GetSignalColors(route);
                        GraphicsPath lightboxPathAlt;

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 3, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 10, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[1], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 17, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[2], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 315)
                    {
                        int width = 24;
                        int height = 10;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath roundRect;
                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        Matrix backMatrix = new Matrix();
                        // For 315 degrees the rotation is 135, with shifts of (9, -21) for the
                        // plate and (10, -22) for the lamps.
                        backMatrix.Translate(9, -21);
                        backMatrix.RotateAt(135, new PointF(centerX, backY));
                        roundRect.Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // lightboxes
                        Matrix lightboxMatrix = new Matrix();
                        lightboxMatrix.Translate(10, -22);
                        lightboxMatrix.RotateAt(135, new PointF(centerX, backY));

                        Brush[] signalColors = GetSignalColors(route);
                        GraphicsPath lightboxPathAlt;

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 3, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 10, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[1], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 17, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[2], lightboxPathAlt);
                    }
                }

                // Approach head: an 18 x 19 plate with four lamps in two columns, each position
                // tied to one of the colour indices 0 to 3 built by the approach cases of
                // GetSignalColors.
                if (SignalType == SignalType.Approach)
                {
                    if (Parent.Rotation == 0)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        // At 0 degrees the plate sits 1 px below the top of area.
                        int backY = area.Y + 1;

                        GraphicsPath roundRect;

                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        Brush[] signalColors = GetSignalColors(route);

                        // The left column holds index 2 (top, x + 1) and index 3 (lower, x + 4,
                        // shifted 3 px right). The right column holds index 0 (top) and index 1
                        // (lower), both at x + 11. With FB0 this lights the right column yellow.
                        graphics.FillEllipse(signalColors[2], new Rectangle(centerX + 1, backY + 2, 6, 6));
                        graphics.FillEllipse(signalColors[3], new Rectangle(centerX + 4, backY + 9, 6, 6));

                        graphics.FillEllipse(signalColors[0], new Rectangle(centerX + 11, backY + 2, 6, 6));
                        graphics.FillEllipse(signalColors[1], new Rectangle(centerX + 11, backY + 9, 6, 6));
                    }

                    if (Parent.Rotation == 45)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        // At 45 and 135 degrees the plate is built near the bottom of area (bottom
                        // - 26) with the 0-degree lamp layout. The plate and lamps then share one
                        // transform, here a rotation about the plate corner followed by a shift of
                        // (19, -23).
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath roundRect;
                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        Matrix backMatrix = new Matrix();
                        backMatrix.Translate(19, -23);
                        backMatrix.RotateAt(45, new PointF(centerX, backY));
                        roundRect.Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // lightboxes
                        Matrix lightboxMatrix = new Matrix();
                        lightboxMatrix.Translate(19, -23);
                        lightboxMatrix.RotateAt(45, new PointF(centerX, backY));

                        Brush[] signalColors = GetSignalColors(route);
                        GraphicsPath lightboxPathAlt;

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 1, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[2], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 4, backY + 9, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[3], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 11, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 11, backY + 9, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[1], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 135)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath roundRect;
                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        Matrix backMatrix = new Matrix();
                        // Rotate 135 degrees about the plate corner, then shift by (33, 12).
                        backMatrix.Translate(33, 12);
                        backMatrix.RotateAt(135, new PointF(centerX, backY));
                        roundRect.Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // lightboxes
                        Matrix lightboxMatrix = new Matrix();
                        lightboxMatrix.Translate(33, 12);
                        lightboxMatrix.RotateAt(135, new PointF(centerX, backY));

                        Brush[] signalColors = GetSignalColors(route);
                        GraphicsPath lightboxPathAlt;

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 1, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[2], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 4, backY + 9, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[3], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 11, backY + 2, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 11, backY + 9, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[1], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 180)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        // At 180 degrees the plate sits 1 px above the bottom of area, and the
                        // lamps are placed by hand roughly half a turn from the 0-degree layout.
                        // Index 0 moves from (11, 2) to (1, 10) and index 3 from (4, 9) to (8, 3).
                        int backY = area.Y + area.Height - height - 1;

                        GraphicsPath roundRect;

                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        Brush[] signalColors = GetSignalColors(route);

                        graphics.FillEllipse(signalColors[0], new Rectangle(centerX + 1, backY + 10, 6, 6));
                        graphics.FillEllipse(signalColors[1], new Rectangle(centerX + 1, backY + 3, 6, 6));

                        graphics.FillEllipse(signalColors[2], new Rectangle(centerX + 11, backY + 10, 6, 6));
                        graphics.FillEllipse(signalColors[3], new Rectangle(centerX + 8, backY + 3, 6, 6));
                    }

                    if (Parent.Rotation == 225)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath roundRect;
                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        Matrix backMatrix = new Matrix();
                        // 225 degrees reuses the 180-degree lamp layout and turns it a further 45
                        // degrees about the plate corner with a shift of (-2, -2), so the total
                        // turn is 225.
                        backMatrix.Translate(-2, -2);
                        backMatrix.RotateAt(45, new PointF(centerX, backY));
                        roundRect.Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // lightboxes
                        Matrix lightboxMatrix = new Matrix();
                        lightboxMatrix.Translate(-2, -2);
                        lightboxMatrix.RotateAt(45, new PointF(centerX, backY));

                        Brush[] signalColors = GetSignalColors(route);
                        GraphicsPath lightboxPathAlt;

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 1, backY + 10, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 1, backY + 3, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[1], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 11, backY + 10, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[2], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 8, backY + 3, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[3], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 315)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath roundRect;
                        roundRect = MyGraphics.RoundedRect(new Rectangle(centerX, backY, width, height), 2);
                        Matrix backMatrix = new Matrix();
                        // 315 degrees likewise starts from the 180-degree layout, rotated a
                        // further 135 degrees with a shift of (11, -9).
                        backMatrix.Translate(11, -9);
                        backMatrix.RotateAt(135, new PointF(centerX, backY));
                        roundRect.Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, roundRect);

                        // lightboxes
                        Matrix lightboxMatrix = new Matrix();
                        lightboxMatrix.Translate(11, -9);
                        lightboxMatrix.RotateAt(135, new PointF(centerX, backY));

                        Brush[] signalColors = GetSignalColors(route);
                        GraphicsPath lightboxPathAlt;

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 1, backY + 10, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 1, backY + 3, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[1], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 11, backY + 10, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[2], lightboxPathAlt);

                        lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 8, backY + 3, 6, 6));
                        lightboxPathAlt.Transform(lightboxMatrix);
                        graphics.FillPath(signalColors[3], lightboxPathAlt);
                    }
                }

                // Shunting head: one lamp painted from index 0.
                if (SignalType == SignalType.Shunting)
                {
                    // Colours are computed once, before the rotation checks, and shared by
                    // whichever rotation branch runs.
                    Brush[] signalColors = GetSignalColors(route);

                    if (Parent.Rotation == 0)
                    {
                        // At 0 degrees the shape is 21 px wide; the rotated cases below use 18.
                        int width = 21;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + 1;

                        // MyGraphics.Shunting returns two paths. The first is filled with
                        // Globals.SignalBack and the second with the colour built from the first
                        // three entries of Globals.ColorBack, painted afterwards so it lies on
                        // top.
                        GraphicsPath[] shuntingPath = MyGraphics.Shunting(new Rectangle(centerX, backY, width, height), 8);

                        graphics.FillPath(Globals.SignalBack, shuntingPath[0]);
                        graphics.FillPath(
                            MyGraphics.FromRGB(Globals.ColorBack[0], Globals.ColorBack[1], Globals.ColorBack[2]),
                            shuntingPath[1]);

                        // The lamp sits 9 px right and 7 px down from the shape's corner.
                        graphics.FillEllipse(signalColors[0], new Rectangle(centerX + 9, backY + 7, 6, 6));
                    }

                    if (Parent.Rotation == 45)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath[] shuntingPath = MyGraphics.Shunting(new Rectangle(centerX, backY, width, height), 8);
                        Matrix backMatrix = new Matrix();
                        // Unlike the main and approach heads, each shunting branch rotates by its
                        // full angle (45, 135, 180, 225, 315) and uses one matrix for both paths
                        // and the lamp. Here that means rotate 45 degrees about the corner, then
                        // shift by (19, -22).
                        backMatrix.Translate(19, -22);
                        backMatrix.RotateAt(45, new PointF(centerX, backY));
                        shuntingPath[0].Transform(backMatrix);
                        shuntingPath[1].Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, shuntingPath[0]);
                        graphics.FillPath(
                            MyGraphics.FromRGB(Globals.ColorBack[0], Globals.ColorBack[1], Globals.ColorBack[2]),
                            shuntingPath[1]);

                        // lightboxes
                        GraphicsPath lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 9, backY + 7, 6, 6));
                        // The lamp path takes backMatrix too, so it moves and turns with the
                        // shape.
                        lightboxPathAlt.Transform(backMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 135)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath[] shuntingPath = MyGraphics.Shunting(new Rectangle(centerX, backY, width, height), 8);
                        Matrix backMatrix = new Matrix();
                        // Rotate 135 degrees about the corner, then shift by (35, 9).
                        backMatrix.Translate(35, 9);
                        backMatrix.RotateAt(135, new PointF(centerX, backY));
                        shuntingPath[0].Transform(backMatrix);
                        shuntingPath[1].Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, shuntingPath[0]);
                        graphics.FillPath(
                            MyGraphics.FromRGB(Globals.ColorBack[0], Globals.ColorBack[1], Globals.ColorBack[2]),
                            shuntingPath[1]);

                        // lightboxes
                        GraphicsPath lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 9, backY + 7, 6, 6));
                        lightboxPathAlt.Transform(backMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 180)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        // At 180 degrees the shape is built 1 px above the bottom of area, turned
                        // half round about its corner and shifted by (21, 19). The lamp starts 6
                        // px down instead of 7 before turning.
                        int backY = area.Y + area.Height - height - 1;

                        // backplate
                        GraphicsPath[] shuntingPath = MyGraphics.Shunting(new Rectangle(centerX, backY, width, height), 8);
                        Matrix backMatrix = new Matrix();
                        backMatrix.Translate(21, 19);
                        backMatrix.RotateAt(180, new PointF(centerX, backY));
                        shuntingPath[0].Transform(backMatrix);
                        shuntingPath[1].Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, shuntingPath[0]);
                        graphics.FillPath(
                            MyGraphics.FromRGB(Globals.ColorBack[0], Globals.ColorBack[1], Globals.ColorBack[2]),
                            shuntingPath[1]);

                        // lightboxes
                        GraphicsPath lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 9, backY + 6, 6, 6));
                        lightboxPathAlt.Transform(backMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 225)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath[] shuntingPath = MyGraphics.Shunting(new Rectangle(centerX, backY, width, height), 8);
                        Matrix backMatrix = new Matrix();
                        // Rotate 225 degrees about the corner, then shift by (0, 25).
                        backMatrix.Translate(0, 25);
                        backMatrix.RotateAt(225, new PointF(centerX, backY));
                        shuntingPath[0].Transform(backMatrix);
                        shuntingPath[1].Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, shuntingPath[0]);
                        graphics.FillPath(
                            MyGraphics.FromRGB(Globals.ColorBack[0], Globals.ColorBack[1], Globals.ColorBack[2]),
                            shuntingPath[1]);

                        // lightboxes
                        GraphicsPath lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 9, backY + 6, 6, 6));
                        lightboxPathAlt.Transform(backMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);
                    }

                    if (Parent.Rotation == 315)
                    {
                        int width = 18;
                        int height = 19;
                        int centerX = area.X + area.Width / 2 - width / 2;
                        int backY = area.Y + area.Height - height - 7;

                        // backplate
                        GraphicsPath[] shuntingPath = MyGraphics.Shunting(new Rectangle(centerX, backY, width, height), 8);
                        Matrix backMatrix = new Matrix();
                        // Rotate 315 degrees about the corner, then shift by (-15, -8).
                        backMatrix.Translate(-15, -8);
                        backMatrix.RotateAt(315, new PointF(centerX, backY));
                        shuntingPath[0].Transform(backMatrix);
                        shuntingPath[1].Transform(backMatrix);
                        graphics.FillPath(Globals.SignalBack, shuntingPath[0]);
                        graphics.FillPath(
                            MyGraphics.FromRGB(Globals.ColorBack[0], Globals.ColorBack[1], Globals.ColorBack[2]),
                            shuntingPath[1]);

                        // lightboxes
                        GraphicsPath lightboxPathAlt = new GraphicsPath();
                        lightboxPathAlt.AddEllipse(new Rectangle(centerX + 9, backY + 6, 6, 6));
                        lightboxPathAlt.Transform(backMatrix);
                        graphics.FillPath(signalColors[0], lightboxPathAlt);
                    }
                }

                // The optional signal label is the "LABEL" entry of Infos, empty when absent,
                // drawn in a corner of area chosen by rotation.
                if (Globals.ShowSignalLabels)
                {
                    // The default corner is bottom-left, used for 0, 45 and any rotation not
                    // matched below.
                    TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.Bottom;
                    using Font font = new Font("Courier New", 8);
                    string label = Infos != null && Infos.ContainsKey("LABEL") ? Infos["LABEL"] : "";
                    // 315 gives bottom-right and 225 gives top-right. For 135 and 180, Left alone
                    // means top-left, since TextFormatFlags.Top has the value zero.
                    if (Parent.Rotation == 315)
                        flags = TextFormatFlags.Right | TextFormatFlags.Bottom;
                    if (Parent.Rotation == 135 || Parent.Rotation == 180)
                        flags = TextFormatFlags.Left;
                    if (Parent.Rotation == 225)
                        flags = TextFormatFlags.Right;

                    // TextRenderer draws through GDI text rather than graphics.DrawString. The
                    // using declaration disposes the font at the end of this block.
                    TextRenderer.DrawText(graphics, label, font, area, Color.Black, flags);
                }

                // The speed label is drawn only with a route set. Its text is this item's first
                // command action, so a linked approach signal shows its own code here, not the
                // main signal's code used for its lamps. It uses the same corner rules as the
                // signal label, so both texts land in the same corner when both options are on.
                if (route > 0 && Globals.ShowSpeedLabels)
                {
                    TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.Bottom;
                    using Font font = new Font("Courier New", 8);
                    string label = Parent.Commands != null && Parent.Commands.Count > 0 ? Parent.Commands[0].Action : "";
                    if (Parent.Rotation == 315)
                        flags = TextFormatFlags.Right | TextFormatFlags.Bottom;
                    if (Parent.Rotation == 135 || Parent.Rotation == 180)
                        flags = TextFormatFlags.Left;
                    if (Parent.Rotation == 225)
                        flags = TextFormatFlags.Right;

                    TextRenderer.DrawText(graphics, label, font, area, Color.Black, flags);
                }

                // The slave marker is drawn when this signal has slaves: an 8 x 8 dark grey square
                // in the corner diagonally opposite the label corner. That is top-right by
                // default, top-left at 315, bottom-right at 135 and 180, and bottom-left at 225.
                if (Slaves != null && Slaves.Count > 0)
                {
                    Rectangle slaveRect = new Rectangle(area.X + area.Width - 10, area.Y + 1, 8, 8);

                    if (Parent.Rotation == 315)
                        slaveRect = new Rectangle(area.X + 1, area.Y + 1, 8, 8);
                    if (Parent.Rotation == 135 || Parent.Rotation == 180)
                        slaveRect = new Rectangle(area.X + area.Width - 10, area.Y + area.Height - 10, 8, 8);
                    if (Parent.Rotation == 225)
                        slaveRect = new Rectangle(area.X + 1, area.Y + area.Height - 10, 8, 8);

                    graphics.FillRectangle(Brushes.DarkGray, slaveRect);

                    Color[] slaveColors = new Color[] { Color.Black, Color.Black };
                    // The dots light only when the owning item also has slaves and a route is set;
                    // this test reads Parent.Slaves, not this signal's Slaves. Otherwise both dots
                    // stay black.
                    if (Parent.Slaves != null && Parent.Slaves.Count > 0 && route > 0)
                    {
                        slaveColors[0] = Color.LightGreen;
                        slaveColors[1] = Color.White;
                    }
                    // Two 2 x 2 ellipses are drawn with a 2 px pen, one near the square's top-left
                    // (X + 1, Y + 1) and one near its bottom-right (X + 5, Y + 5). The pen colour
                    // is changed between them, so a lit marker shows light green then white.
                    Pen pen = new Pen(slaveColors[0]) { Width = 2f };
                    graphics.DrawEllipse(pen, new Rectangle(slaveRect.X + 1, slaveRect.Y + 1, 2, 2));
                    pen.Color = slaveColors[1];
                    graphics.DrawEllipse(pen, new Rectangle(slaveRect.X + slaveRect.Width - 3, slaveRect.Y + slaveRect.Height - 3, 2, 2));
                }
            }
        }

    }
}
