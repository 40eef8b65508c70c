// Stands in for the DevExpress.XtraCharts renderer: draws a ChartControl plainly (titles, legend, axes and grid,
// bars, lines, points, areas and pies) on a screen, a printed page or an image, and records where each series was
// drawn so that a click can select it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace DevExpress.XtraCharts
{
	internal class ChartPainter
	{
		private static readonly Color[] s_aPalette =
		{
			Color.FromArgb(79, 129, 189), Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89),
			Color.FromArgb(128, 100, 162), Color.FromArgb(75, 172, 198), Color.FromArgb(247, 150, 70),
			Color.FromArgb(44, 77, 117), Color.FromArgb(119, 44, 42), Color.FromArgb(95, 117, 48), Color.FromArgb(128, 128, 128)
		};

		private readonly ChartControl m_pChart;
		private readonly Graphics m_pGraphics;
		private readonly List<Series> m_pSeries;

		/// <summary>Areas where series (and legend items) were drawn, last drawn first when hit-testing.</summary>
		internal readonly List<KeyValuePair<RectangleF, object>> HitRegions = new List<KeyValuePair<RectangleF, object>>();

		internal ChartPainter(ChartControl pChart, Graphics g)
		{
			m_pChart = pChart;
			m_pGraphics = g;
			m_pSeries = pChart.Series.Where(s => s.Visible).ToList();
		}

		internal static Color GetColor(SeriesViewBase pView, int nIndex)
		{
			// The stub cycles through its own ten colours when a view sets none, whereas
			// DevExpress takes series colours from the chart's palette, chosen through
			// ChartControl.PaletteName.
			return (pView != null && !pView.Color.IsEmpty) ? pView.Color : s_aPalette[nIndex % s_aPalette.Length];
		}

		/// <summary>Paints the whole chart into rBounds.</summary>
		internal void Paint(RectangleF rBounds)
		{
			Graphics g = m_pGraphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (Brush b = new SolidBrush(m_pChart.BackColor.IsEmpty || m_pChart.BackColor.A == 0 ? Color.White : m_pChart.BackColor))
				g.FillRectangle(b, rBounds);
			if (m_pChart.BorderOptions.Visible && m_pChart.BorderOptions.Thickness > 0)
				using (Pen p = new Pen(m_pChart.BorderOptions.Color, m_pChart.BorderOptions.Thickness))
					g.DrawRectangle(p, rBounds.X, rBounds.Y, rBounds.Width - 1, rBounds.Height - 1);
			RectangleF r = RectangleF.Inflate(rBounds, -6, -6);
			foreach (ChartTitle pTitle in m_pChart.Titles)
				r = PaintTitle(pTitle, r);
			r = PaintLegend(r);
			if (r.Width < 10 || r.Height < 10)
				return;
			if (m_pSeries.Count == 0)
			{
				using (StringFormat f = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				using (Font pFont = new Font("Tahoma", 10F))
					g.DrawString(Localization.ChartLocalizer.Active.GetLocalizedString(Localization.ChartStringId.EmptyChart), pFont, Brushes.Gray, r, f);
				return;
			}
			Diagram pDiagram = m_pChart.Diagram;
			// Pie3D series use the same flat pies as Pie here, whereas DevExpress draws them as
			// tilted 3D pies.
			if (pDiagram is SimpleDiagram || pDiagram is SimpleDiagram3D)
				PaintPies(r, pDiagram);
			else
				PaintXY(r, pDiagram);
		}

		private RectangleF PaintTitle(ChartTitle pTitle, RectangleF r)
		{
			if (!pTitle.Visible || pTitle.Text.Length == 0)
				return r;
			bool bVertical = pTitle.Dock == ChartTitleDockStyle.Left || pTitle.Dock == ChartTitleDockStyle.Right;
			using (StringFormat f = new StringFormat { Alignment = pTitle.Alignment, LineAlignment = StringAlignment.Center })
			using (Brush b = new SolidBrush(pTitle.TextColor))
			{
				if (bVertical)
					f.FormatFlags |= StringFormatFlags.DirectionVertical;
				SizeF s = m_pGraphics.MeasureString(pTitle.Text, pTitle.Font, bVertical ? (int)r.Height : (int)r.Width, f);
				RectangleF rTitle;
				switch (pTitle.Dock)
				{
					case ChartTitleDockStyle.Bottom:
						rTitle = new RectangleF(r.X, r.Bottom - s.Height, r.Width, s.Height);
						r.Height -= s.Height + pTitle.Indent;
						break;
					case ChartTitleDockStyle.Left:
						rTitle = new RectangleF(r.X, r.Y, s.Width, r.Height);
						r.X += s.Width + pTitle.Indent;
						r.Width -= s.Width + pTitle.Indent;
						break;
					case ChartTitleDockStyle.Right:
						rTitle = new RectangleF(r.Right - s.Width, r.Y, s.Width, r.Height);
						r.Width -= s.Width + pTitle.Indent;
						break;
					default:
						rTitle = new RectangleF(r.X, r.Y, r.Width, s.Height);
						r.Y += s.Height + pTitle.Indent;
						r.Height -= s.Height + pTitle.Indent;
						break;
				}
				if (bVertical)
					m_pGraphics.DrawString(pTitle.Text, pTitle.Font, b, rTitle, f);
				else
				{
					string[] aLines = pTitle.Lines;
					float fLine = s.Height / aLines.Length;
					for (int i = 0; i < aLines.Length; i++)
						XtraPrinting.PrintPage.DrawText(m_pGraphics, aLines[i], pTitle.Font, b, new RectangleF(rTitle.X, rTitle.Y + i * fLine, rTitle.Width, fLine), pTitle.Alignment, StringAlignment.Center);
				}
			}
			return r;
		}

		/// <summary>Legend items: the points of a pie, otherwise the series.</summary>
		private List<KeyValuePair<string, Color>> GetLegendItems(out List<object> pObjects)
		{
			List<KeyValuePair<string, Color>> pItems = new List<KeyValuePair<string, Color>>();
			pObjects = new List<object>();
			Diagram pDiagram = m_pChart.Diagram;
			if ((pDiagram is SimpleDiagram || pDiagram is SimpleDiagram3D) && m_pSeries.Count > 0)
			{
				List<SeriesPoint> pPoints = m_pSeries[0].GetSortedPoints();
				for (int i = 0; i < pPoints.Count; i++)
				{
					pItems.Add(new KeyValuePair<string, Color>(pPoints[i].Argument, GetColor(null, i)));
					pObjects.Add(m_pSeries[0]);
				}
			}
			else
			{
				for (int i = 0; i < m_pSeries.Count; i++)
				{
					pItems.Add(new KeyValuePair<string, Color>(m_pSeries[i].Name, GetColor(m_pSeries[i].View, i)));
					pObjects.Add(m_pSeries[i]);
				}
			}
			return pItems;
		}

		private RectangleF PaintLegend(RectangleF r)
		{
			Legend pLegend = m_pChart.Legend;
			List<object> pObjects;
			List<KeyValuePair<string, Color>> pItems = GetLegendItems(out pObjects);
			if (!pLegend.Visible || pItems.Count == 0)
				return r;
			Graphics g = m_pGraphics;
			bool bHorizontal = pLegend.Direction == LegendDirection.LeftToRight || pLegend.Direction == LegendDirection.RightToLeft;
			if (pLegend.Direction == LegendDirection.BottomToTop || pLegend.Direction == LegendDirection.RightToLeft)
			{
				pItems.Reverse();
				pObjects.Reverse();
			}
			float fMarker = pLegend.MarkerVisible ? pLegend.MarkerSize.Width + 4 : 0;
			List<SizeF> pSizes = pItems.Select(i => g.MeasureString(i.Key, pLegend.Font)).ToList();
			float fItemH = Math.Max(pSizes.Max(s => s.Height), pLegend.MarkerVisible ? pLegend.MarkerSize.Height : 0);
			float fW = bHorizontal ? pSizes.Sum(s => s.Width + fMarker + pLegend.SpacingHorizontal * 2) : pSizes.Max(s => s.Width) + fMarker;
			float fH = bHorizontal ? fItemH : pItems.Count * (fItemH + pLegend.SpacingVertical);
			fW = Math.Min(fW + 8, r.Width);
			fH = Math.Min(fH + 8, r.Height);
			float x, y;
			switch (pLegend.AlignmentHorizontal)
			{
				case LegendAlignmentHorizontal.LeftOutside:
				case LegendAlignmentHorizontal.Left: x = r.X; break;
				case LegendAlignmentHorizontal.Center: x = r.X + (r.Width - fW) / 2; break;
				default: x = r.Right - fW; break;
			}
			switch (pLegend.AlignmentVertical)
			{
				case LegendAlignmentVertical.TopOutside:
				case LegendAlignmentVertical.Top: y = r.Y; break;
				case LegendAlignmentVertical.Center: y = r.Y + (r.Height - fH) / 2; break;
				default: y = r.Bottom - fH; break;
			}
			RectangleF rLegend = new RectangleF(x, y, fW, fH);
			// An outside legend takes its room from the diagram; an inside one is drawn over it.
			if (pLegend.AlignmentHorizontal == LegendAlignmentHorizontal.LeftOutside)
			{
				r.X += fW + 4;
				r.Width -= fW + 4;
			}
			else if (pLegend.AlignmentHorizontal == LegendAlignmentHorizontal.RightOutside)
				r.Width -= fW + 4;
			else if (pLegend.AlignmentVertical == LegendAlignmentVertical.TopOutside)
			{
				r.Y += fH + 4;
				r.Height -= fH + 4;
			}
			else if (pLegend.AlignmentVertical == LegendAlignmentVertical.BottomOutside)
				r.Height -= fH + 4;
			PaintBox(rLegend, pLegend.Shadow, pLegend.BackColor, pLegend.Border);
			float cx = rLegend.X + 4, cy = rLegend.Y + 4;
			for (int i = 0; i < pItems.Count; i++)
			{
				if (pLegend.MarkerVisible)
					using (Brush b = new SolidBrush(pItems[i].Value))
						g.FillRectangle(b, cx, cy + (fItemH - pLegend.MarkerSize.Height) / 2, pLegend.MarkerSize.Width, pLegend.MarkerSize.Height);
				g.DrawString(pItems[i].Key, pLegend.Font, Brushes.Black, cx + fMarker, cy + (fItemH - pSizes[i].Height) / 2);
				HitRegions.Add(new KeyValuePair<RectangleF, object>(new RectangleF(cx, cy, fMarker + pSizes[i].Width, fItemH), pObjects[i]));
				if (bHorizontal)
					cx += fMarker + pSizes[i].Width + pLegend.SpacingHorizontal * 2;
				else
					cy += fItemH + pLegend.SpacingVertical;
			}
			return r;
		}

		private void PaintPies(RectangleF r, Diagram pDiagram)
		{
			int nDimension = Math.Max(1, pDiagram is SimpleDiagram ? ((SimpleDiagram)pDiagram).Dimension : ((SimpleDiagram3D)pDiagram).Dimension);
			bool bVertical = (pDiagram is SimpleDiagram ? ((SimpleDiagram)pDiagram).LayoutDirection : ((SimpleDiagram3D)pDiagram).LayoutDirection) == LayoutDirection.Vertical;
			int nCount = m_pSeries.Count;
			if (nCount == 0)
				return;
			int nCols = bVertical ? (nCount + nDimension - 1) / nDimension : Math.Min(nCount, nDimension);
			int nRows = bVertical ? Math.Min(nCount, nDimension) : (nCount + nDimension - 1) / nDimension;
			float fCellW = r.Width / nCols, fCellH = r.Height / nRows;
			for (int i = 0; i < nCount; i++)
			{
				int nCol = bVertical ? i / nDimension : i % nDimension;
				int nRow = bVertical ? i % nDimension : i / nDimension;
				PaintPie(m_pSeries[i], new RectangleF(r.X + nCol * fCellW, r.Y + nRow * fCellH, fCellW, fCellH));
			}
		}

		private void PaintPie(Series pSeries, RectangleF rCell)
		{
			Graphics g = m_pGraphics;
			List<SeriesPoint> pPoints = pSeries.GetSortedPoints();
			double dTotal = pPoints.Sum(p => Math.Abs(p.Value));
			PieSeriesLabel pLabel = pSeries.Label as PieSeriesLabel;
			// Any position other than Inside puts the label on one ring at 1.25 radii, so
			// DevExpress' distinct positions such as TwoColumns, Radial and Tangent all look alike
			// here.
			bool bOutside = pSeries.Label.Visible && (pLabel == null || pLabel.Position != PieSeriesLabelPosition.Inside);
			float fDiameter = Math.Min(rCell.Width, rCell.Height) * (bOutside ? 0.6f : 0.9f);
			if (fDiameter < 4 || dTotal == 0)
				return;
			RectangleF rPie = new RectangleF(rCell.X + (rCell.Width - fDiameter) / 2, rCell.Y + (rCell.Height - fDiameter) / 2, fDiameter, fDiameter);
			float fStart = -90;
			for (int i = 0; i < pPoints.Count; i++)
			{
				float fSweep = (float)(Math.Abs(pPoints[i].Value) / dTotal * 360.0);
				using (Brush b = new SolidBrush(GetColor(null, i)))
					g.FillPie(b, rPie.X, rPie.Y, rPie.Width, rPie.Height, fStart, fSweep);
				g.DrawPie(Pens.White, rPie.X, rPie.Y, rPie.Width, rPie.Height, fStart, fSweep);
				if (pSeries.Label.Visible)
				{
					double dAngle = (fStart + fSweep / 2) * Math.PI / 180;
					float fRadius = fDiameter / 2 * (bOutside ? 1.25f : 0.6f);
					PointF pt = new PointF(rPie.X + fDiameter / 2 + (float)(Math.Cos(dAngle) * fRadius), rPie.Y + fDiameter / 2 + (float)(Math.Sin(dAngle) * fRadius));
					PaintLabel(pSeries.Label, pSeries.PointOptions.GetText(pSeries.Name, pPoints[i], dTotal), pt);
				}
				fStart += fSweep;
			}
			HitRegions.Add(new KeyValuePair<RectangleF, object>(rPie, pSeries));
		}

		private void PaintLabel(SeriesLabelBase pLabel, string sText, PointF ptCenter)
		{
			Graphics g = m_pGraphics;
			SizeF s = g.MeasureString(sText, pLabel.Font);
			RectangleF r = new RectangleF(ptCenter.X - s.Width / 2, ptCenter.Y - s.Height / 2, s.Width, s.Height);
			PaintBox(r, pLabel.Shadow, pLabel.BackColor, pLabel.Border);
			using (Brush b = new SolidBrush(pLabel.TextColor))
				g.DrawString(sText, pLabel.Font, b, r.Location);
		}

		/// <summary>Fills a box with its shadow and back colour, and draws its border where there is one.</summary>
		private void PaintBox(RectangleF r, Shadow pShadow, Color cBack, RectangularBorder pBorder)
		{
			Graphics g = m_pGraphics;
			if (pShadow != null && pShadow.Visible)
				using (Brush b = new SolidBrush(pShadow.Color))
					g.FillRectangle(b, r.X + pShadow.Size, r.Y + pShadow.Size, r.Width, r.Height);
			using (Brush b = new SolidBrush(cBack))
				g.FillRectangle(b, r);
			if (pBorder != null && pBorder.Visible && pBorder.Thickness > 0)
				using (Pen p = new Pen(pBorder.Color, pBorder.Thickness))
					g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
		}

		/// <summary>Draws an XY diagram (3D ones flat): arguments along X, values along Y (swapped when rotated).</summary>
		private void PaintXY(RectangleF r, Diagram pDiagram)
		{
			Graphics g = m_pGraphics;
			XYDiagram pXY = pDiagram as XYDiagram;
			XYDiagram3D p3D = pDiagram as XYDiagram3D;
			Axis pAxisX = pXY != null ? (Axis)pXY.AxisX : p3D.AxisX;
			Axis pAxisY = pXY != null ? (Axis)pXY.AxisY : p3D.AxisY;
			AxisLabel pLabelX = pXY != null ? pXY.AxisX.Label : p3D.AxisX.Label;
			AxisLabel pLabelY = pXY != null ? pXY.AxisY.Label : p3D.AxisY.Label;
			// Stacking, full stacking and the bar layout are all chosen from the first series'
			// view and applied to every series, whereas DevExpress lays out each series by its own
			// view.
			ViewType nType = m_pSeries.Count > 0 ? m_pSeries[0].View.ViewType : m_pChart.SeriesTemplate.View.ViewType;
			bool bRotated = (pXY != null && pXY.Rotated) ^ (nType == ViewType.Gantt || nType == ViewType.SideBySideGantt);
			bool bStacked = nType == ViewType.StackedBar || nType == ViewType.StackedArea;
			bool bFull = nType == ViewType.FullStackedBar || nType == ViewType.FullStackedArea;

			// Arguments in order of first appearance, and each series' values by argument.
			List<string> pArgs = new List<string>();
			List<Dictionary<string, SeriesPoint>> pByArg = new List<Dictionary<string, SeriesPoint>>();
			foreach (Series s in m_pSeries)
			{
				Dictionary<string, SeriesPoint> d = new Dictionary<string, SeriesPoint>();
				foreach (SeriesPoint p in s.GetSortedPoints())
				{
					if (!pArgs.Contains(p.Argument))
						pArgs.Add(p.Argument);
					d[p.Argument] = p;
				}
				pByArg.Add(d);
			}
			if (pAxisX.Reverse)
				pArgs.Reverse();
			int nArgs = Math.Max(1, pArgs.Count);
			// Value of each series at each argument, stacked or as a share where the view says so.
			double[,] aLow = new double[m_pSeries.Count, nArgs], aHigh = new double[m_pSeries.Count, nArgs];
			double[] aTotal = new double[nArgs];
			for (int a = 0; a < pArgs.Count; a++)
			{
				double dPos = 0, dNeg = 0, dTotal = 0;
				for (int s = 0; s < m_pSeries.Count; s++)
					if (pByArg[s].ContainsKey(pArgs[a]))
						dTotal += Math.Abs(pByArg[s][pArgs[a]].Value);
				aTotal[a] = dTotal;
				for (int s = 0; s < m_pSeries.Count; s++)
				{
					double v = pByArg[s].ContainsKey(pArgs[a]) ? pByArg[s][pArgs[a]].Value : 0;
					if (bFull)
						v = dTotal == 0 ? 0 : v / dTotal;
					if (bStacked || bFull)
					{
						double dBase = v >= 0 ? dPos : dNeg;
						aLow[s, a] = dBase;
						aHigh[s, a] = dBase + v;
						if (v >= 0) dPos += v; else dNeg += v;
					}
					else
						aHigh[s, a] = v;
				}
			}
			double dMin = 0, dMax = 0;
			foreach (double v in aHigh)
			{
				dMin = Math.Min(dMin, v);
				dMax = Math.Max(dMax, v);
			}
			double dRangeMax;
			// Only the maximum of the value axis' range is read here, whereas DevExpress applies
			// both ends of a range that is set.
			if (pAxisY.Range.MaxValue != null && double.TryParse(Convert.ToString(pAxisY.Range.MaxValue, System.Globalization.CultureInfo.InvariantCulture),
				System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRangeMax) && dRangeMax > dMin)
				dMax = dRangeMax;
			if (dMax == dMin)
				dMax = dMin + 1;
			double dStep = GetStep(pAxisY, dMax - dMin);
			dMin = Math.Floor(dMin / dStep) * dStep;
			dMax = Math.Ceiling(dMax / dStep - 1e-9) * dStep;

			// Room for the value labels (left or bottom) and the argument labels.
			float fValueLabelW = 0, fArgLabelH = 0;
			if (pLabelY.Visible)
				for (double v = dMin; v <= dMax + dStep / 2; v += dStep)
					fValueLabelW = Math.Max(fValueLabelW, g.MeasureString(FormatAxisValue(pAxisY, pLabelY, v), pLabelY.Font).Width);
			if (pLabelX.Visible)
				fArgLabelH = g.MeasureString("Ag", pLabelX.Font).Height * (pLabelX.Staggered ? 2 : 1);
			RectangleF rPane = bRotated
				? new RectangleF(r.X + pArgs.Select(a => g.MeasureString(a, pLabelX.Font).Width).DefaultIfEmpty(0).Max() + 6, r.Y, 0, 0)
				: new RectangleF(r.X + fValueLabelW + 6, r.Y + 4, 0, 0);
			rPane.Width = r.Right - rPane.X - 8;
			rPane.Height = r.Bottom - rPane.Y - (bRotated ? g.MeasureString("0", pLabelY.Font).Height : fArgLabelH) - 6;
			if (rPane.Width < 10 || rPane.Height < 10)
				return;

			// Maps an argument position (0..nArgs) and a value to a point of the pane.
			Func<double, double, PointF> pMap = (dArg, dValue) =>
			{
				double fv = (dValue - dMin) / (dMax - dMin);
				if (pAxisY.Reverse)
					fv = 1 - fv;
				double fa = dArg / nArgs;
				return bRotated
					? new PointF((float)(rPane.X + fv * rPane.Width), (float)(rPane.Y + fa * rPane.Height))
					: new PointF((float)(rPane.X + fa * rPane.Width), (float)(rPane.Bottom - fv * rPane.Height));
			};

			XYDiagramPane pPane = pXY != null ? pXY.DefaultPane : null;
			Color cPaneBack = pPane != null ? pPane.BackColor : p3D.BackColor;
			PaintBox(rPane, pPane != null ? pPane.Shadow : null, cPaneBack, null);

			// Grid lines, interlacing and value labels.
			int nTick = 0;
			for (double v = dMin; v <= dMax + dStep / 2; v += dStep, nTick++)
			{
				PointF p0 = pMap(0, v), p1 = pMap(nArgs, v);
				if (pAxisY.Interlaced && nTick % 2 == 1 && v + dStep <= dMax + dStep / 2)
				{
					PointF q = pMap(nArgs, v + dStep);
					using (Brush b = new SolidBrush(pAxisY.InterlacedColor))
						g.FillRectangle(b, Math.Min(p0.X, q.X), Math.Min(p0.Y, q.Y), Math.Abs(q.X - p0.X), Math.Abs(q.Y - p0.Y));
				}
				if (pAxisY.GridLines.Visible)
					using (Pen p = CreatePen(pAxisY.GridLines.Color, pAxisY.GridLines.LineStyle))
						g.DrawLine(p, p0, p1);
				if (pLabelY.Visible)
				{
					string sText = FormatAxisValue(pAxisY, pLabelY, v);
					SizeF s = g.MeasureString(sText, pLabelY.Font);
					using (Brush b = new SolidBrush(pLabelY.TextColor))
						g.DrawString(sText, pLabelY.Font, b, bRotated ? new PointF(p0.X - s.Width / 2, rPane.Bottom + 2) : new PointF(p0.X - s.Width - 3, p0.Y - s.Height / 2));
				}
			}
			for (int a = 0; a < pArgs.Count; a++)
			{
				if (pAxisX.GridLines.Visible)
					using (Pen p = CreatePen(pAxisX.GridLines.Color, pAxisX.GridLines.LineStyle))
						g.DrawLine(p, pMap(a, dMin), pMap(a, dMax));
				if (pLabelX.Visible)
				{
					string sText = pLabelX.BeginText + pArgs[a] + pLabelX.EndText;
					SizeF s = g.MeasureString(sText, pLabelX.Font);
					PointF pc = pMap(a + 0.5, dMin);
					float fStagger = pLabelX.Staggered && a % 2 == 1 ? s.Height : 0;
					using (Brush b = new SolidBrush(pLabelX.TextColor))
						g.DrawString(sText, pLabelX.Font, b, bRotated ? new PointF(rPane.X - s.Width - 3, pc.Y - s.Height / 2) : new PointF(pc.X - s.Width / 2, rPane.Bottom + 2 + fStagger));
				}
			}

			// Series.
			List<Action> pLabels = new List<Action>();
			bool bBars = m_pSeries.Count > 0 && (m_pSeries[0].View is BarSeriesView || m_pSeries[0].View is Bar3DSeriesView);
			for (int s = 0; s < m_pSeries.Count; s++)
			{
				Series pSeries = m_pSeries[s];
				Color c = GetColor(pSeries.View, s);
				ViewType nView = pSeries.View.ViewType;
				List<PointF> pLine = new List<PointF>();
				for (int a = 0; a < pArgs.Count; a++)
				{
					if (!pByArg[s].ContainsKey(pArgs[a]))
						continue;
					if (bBars)
					{
						double dWidth = pSeries.View is BarSeriesView ? ((BarSeriesView)pSeries.View).BarWidth : ((Bar3DSeriesView)pSeries.View).BarWidth;
						dWidth = Math.Max(0.05, Math.Min(1, dWidth));
						double dLeft = a + (1 - dWidth) / 2;
						if (!bStacked && !bFull)
						{
							dWidth /= m_pSeries.Count;
							dLeft += s * dWidth;
						}
						PointF p0 = pMap(dLeft, aLow[s, a]), p1 = pMap(dLeft + dWidth, aHigh[s, a]);
						RectangleF rBar = RectangleF.FromLTRB(Math.Min(p0.X, p1.X), Math.Min(p0.Y, p1.Y), Math.Max(p0.X, p1.X), Math.Max(p0.Y, p1.Y));
						using (Brush b = new SolidBrush(c))
							g.FillRectangle(b, rBar);
						g.DrawRectangle(Pens.DimGray, rBar.X, rBar.Y, rBar.Width, rBar.Height);
						HitRegions.Add(new KeyValuePair<RectangleF, object>(rBar, pSeries));
						pLine.Add(pMap(dLeft + dWidth / 2, aHigh[s, a]));
					}
					else
						pLine.Add(pMap(a + 0.5, aHigh[s, a]));
				}
				if (!bBars && pLine.Count > 0)
				{
					if (nView == ViewType.Area || nView == ViewType.StackedArea || nView == ViewType.FullStackedArea)
					{
						List<PointF> pArea = new List<PointF>(pLine);
						for (int a = pArgs.Count - 1; a >= 0; a--)
							if (pByArg[s].ContainsKey(pArgs[a]))
								pArea.Add(pMap(a + 0.5, aLow[s, a]));
						using (Brush b = new SolidBrush(Color.FromArgb(180, c)))
							g.FillPolygon(b, pArea.ToArray());
					}
					else if (nView != ViewType.Point && pLine.Count > 1)
					{
						List<PointF> pPath = pLine;
						if (nView == ViewType.StepLine || nView == ViewType.StepLine3D)
						{
							pPath = new List<PointF> { pLine[0] };
							for (int i = 1; i < pLine.Count; i++)
							{
								pPath.Add(bRotated ? new PointF(pLine[i - 1].X, pLine[i].Y) : new PointF(pLine[i].X, pLine[i - 1].Y));
								pPath.Add(pLine[i]);
							}
						}
						using (Pen p = new Pen(c, 2))
							g.DrawLines(p, pPath.ToArray());
					}
					using (Brush b = new SolidBrush(c))
						foreach (PointF pt in pLine)
						{
							RectangleF rMark = new RectangleF(pt.X - 3, pt.Y - 3, 6, 6);
							g.FillEllipse(b, rMark);
							HitRegions.Add(new KeyValuePair<RectangleF, object>(RectangleF.Inflate(rMark, 2, 2), pSeries));
						}
				}
				if (pSeries.Label.Visible)
				{
					int i = 0;
					for (int a = 0; a < pArgs.Count; a++)
						if (pByArg[s].ContainsKey(pArgs[a]))
						{
							PointF pt = pLine[i++];
							string sText = pSeries.PointOptions.GetText(pSeries.Name, pByArg[s][pArgs[a]], bFull ? aTotal[a] : 0);
							SizeF pSize = g.MeasureString(sText, pSeries.Label.Font);
							pLabels.Add(() => PaintLabel(pSeries.Label, sText, bRotated ? new PointF(pt.X + pSize.Width / 2 + 4, pt.Y) : new PointF(pt.X, pt.Y - pSize.Height)));
						}
				}
			}
			// Labels go over all series.
			pLabels.ForEach(a => a());

			// Axes and their titles.
			Axis2D pAxisX2D = pAxisX as Axis2D, pAxisY2D = pAxisY as Axis2D;
			// The argument axis line is drawn at value zero, clamped into the scale: for a scale
			// of -20..40 it sits at 0, and for 10..40 at 10. DevExpress places it at the pane edge
			// by default.
			if (pAxisX2D == null || pAxisX2D.Visible)
				using (Pen p = new Pen(pAxisX2D != null ? pAxisX2D.Color : Color.DimGray, pAxisX2D != null ? pAxisX2D.Thickness : 1))
					g.DrawLine(p, pMap(0, Math.Max(dMin, Math.Min(0, dMax))), pMap(nArgs, Math.Max(dMin, Math.Min(0, dMax))));
			if (pAxisY2D == null || pAxisY2D.Visible)
				using (Pen p = new Pen(pAxisY2D != null ? pAxisY2D.Color : Color.DimGray, pAxisY2D != null ? pAxisY2D.Thickness : 1))
					g.DrawLine(p, pMap(0, dMin), pMap(0, dMax));
			if (pPane != null && pPane.BorderVisible)
				using (Pen p = new Pen(pPane.BorderColor))
					g.DrawRectangle(p, rPane.X, rPane.Y, rPane.Width, rPane.Height);
			PaintAxisTitle(pAxisX2D, new RectangleF(rPane.X, r.Bottom - 14, rPane.Width, 14), bRotated);
			PaintAxisTitle(pAxisY2D, new RectangleF(r.X, rPane.Y, 14, rPane.Height), !bRotated);
		}

		private void PaintAxisTitle(Axis2D pAxis, RectangleF r, bool bVertical)
		{
			if (pAxis == null || !pAxis.Title.Visible || pAxis.Title.Text.Length == 0)
				return;
			using (StringFormat f = new StringFormat { Alignment = pAxis.Title.Alignment, LineAlignment = StringAlignment.Center })
			using (Brush b = new SolidBrush(pAxis.Title.TextColor))
			{
				if (bVertical)
				{
					f.FormatFlags |= StringFormatFlags.DirectionVertical;
					m_pGraphics.DrawString(pAxis.Title.Text, pAxis.Title.Font, b, r, f);
				}
				else
					XtraPrinting.PrintPage.DrawText(m_pGraphics, pAxis.Title.Text, pAxis.Title.Font, b, r, pAxis.Title.Alignment, StringAlignment.Center);
			}
		}

		private static string FormatAxisValue(Axis pAxis, AxisLabel pLabel, double dValue)
		{
			return pLabel.BeginText + pAxis.NumericOptions.FormatValue(Math.Round(dValue, 10)) + pLabel.EndText;
		}

		/// <summary>The grid step: the axis' own GridSpacing, or a round step giving about five lines.</summary>
		private static double GetStep(Axis pAxis, double dRange)
		{
			if (!pAxis.GridSpacingAuto && pAxis.GridSpacing > 0 && dRange / pAxis.GridSpacing <= 50)
				return pAxis.GridSpacing;
			double dRaw = dRange / 5;
			double dMagnitude = Math.Pow(10, Math.Floor(Math.Log10(dRaw)));
			double dNorm = dRaw / dMagnitude;
			double dStep = (dNorm <= 1 ? 1 : dNorm <= 2 ? 2 : dNorm <= 5 ? 5 : 10) * dMagnitude;
			// A GridSpacing set on an auto axis is the smallest step it takes.
			return pAxis.GridSpacing > 0 && dRange / pAxis.GridSpacing <= 50 ? Math.Max(dStep, pAxis.GridSpacing) : dStep;
		}

		private static Pen CreatePen(Color c, LineStyle pStyle)
		{
			Pen p = new Pen(c, Math.Max(1, pStyle.Thickness));
			switch (pStyle.DashStyle)
			{
				case DashStyle.Dash: p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; break;
				case DashStyle.Dot: p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot; break;
				case DashStyle.DashDot: p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot; break;
				case DashStyle.DashDotDot: p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot; break;
			}
			return p;
		}
	}
}
