using System;
using System.Collections.ObjectModel;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Describes a position solution. A solution may or may not indicate a valid solution mode.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class PositionSolution
	{
		/// <summary>
		/// The time identification.
		/// </summary>
		public WeekTime WeekTime { get; internal set; }

		/// <summary>
		/// Gets the position solution mode.
		/// </summary>
		/// <remarks>The goal is to achieve FineAdjusting or Fixed position types.</remarks>
		public PositionSolutionModeType SolutionMode { get; internal set; }

		/// <summary>
		/// Gets the position coordinates.
		/// </summary>
		public Position3D Position { get; internal set; }

		/// <summary>
		/// Gets the velocity vector in 2D.
		/// </summary>
		public Axis2D Velocity2D { get; internal set; }

		/// <summary>
		/// Gets the velocity vector in 3D.
		/// </summary>
		public Axis3D Velocity3D { get; internal set; }

		/// <summary>
		/// Gets the heading.
		/// </summary>
		public Heading Heading { get; internal set; }

		/// <summary>
		/// Gets the circular error.
		/// </summary>
		public Axis2D CEA { get; internal set; }

		/// <summary>
		/// Gets the dilution of precision.
		/// </summary>
		public DOPInfo DOPInfo { get; internal set; }

		/// <summary>
		/// Gets the augmentation .
		/// </summary>
		public Augmentation Augmentation { get; internal set; }

		/// <summary>
		/// Gets the list of satellites used in this solution.
		/// </summary>
		public ReadOnlyCollection<SVID> Satellites
		{
			get;
			internal set;
		}

		/// <summary>
		/// Deep copy: every sub-object is duplicated, and any that are null in the source stay null
		/// here.
		/// </summary>
		public PositionSolution(PositionSolution other)
		{
			if (other == null)
			{
				throw new ArgumentNullException();
			}

			SolutionMode = other.SolutionMode;

			// WeekTime, Position, Axis and Heading copy constructors do not accept null, so each
			// one needs this guard.
			if (other.WeekTime != null)
			{
				WeekTime = new WeekTime(other.WeekTime);
			}

			if (other.Position != null)
			{
				Position = new Position3D(other.Position);
			}

			if (other.Velocity3D != null)
			{
				Velocity3D = new Axis3D(other.Velocity3D);
			}

			if (other.Velocity2D != null)
			{
				Velocity2D = new Axis2D(other.Velocity2D);
			}

			if (other.Heading != null)
			{
				Heading = new Heading(other.Heading);
			}

			if (other.CEA != null)
			{
				CEA = new Axis2D(other.CEA);
			}

			if(other.DOPInfo!=null)
			{
				DOPInfo = new DOPInfo(other.DOPInfo);
			}

			if(other.Augmentation!=null)
			{
				Augmentation = new Augmentation(other.Augmentation);
			}

			// Stays null when the source has no list, which is different from an empty list.
			Satellites = null;

			if (other.Satellites != null)
			{
				// The ids are copied into a new array, so the new collection does not wrap the
				// source's list. The SVID instances themselves are still shared.
				var satellites = new SVID[other.Satellites.Count];

				other.Satellites.CopyTo(satellites, 0);

				Satellites = new ReadOnlyCollection<SVID>(satellites);
			}
		}

		/// <summary>
		/// Constructs an empty <see cref="PositionSolution"/> instance.
		/// </summary>
		internal PositionSolution()
		{
		}
	}
}
