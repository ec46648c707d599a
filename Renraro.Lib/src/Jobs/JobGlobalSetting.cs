/*
 * Pairs an optional id with a JobGlobalSettingValue as a server-side global setting. The private
 * constructor is reached through factories. Every path that stores a value goes through
 * initJobGlobalSetting, which stores a clone. As a result, a setting never shares its value object
 * with the caller or with its own clones.
 */
using System;

using Renraro.Config;
using Renraro.Data;
using Renraro.Model;
using Renraro.Utils;

namespace Renraro.Jobs
{
	[RenraroClass( "Renraro.Jobs.JobGlobalSetting", "Job related server side global settings", ConfigureType.ListDetails )]
	public class JobGlobalSetting : ICloneable
	{
		#region Properties

		[RenraroProperty( "Id", "", RenraroPropertyType.Int, true,
			true, Design_RenraroControls.RenraroTextBox, Design_Behavior.NoLabel, Common_RenraroControls.PublishTemplate )]
		[CoreProperty]
		public int? Id { get; private set; }

		[RenraroProperty( "GlobalSettingValue", "", RenraroPropertyType.Class, true,
			true, Design_RenraroControls.RenraroTextBox, Design_Behavior.NoLabel, Common_RenraroControls.PublishTemplate )]
		public JobGlobalSettingValue GlobalSettingValue { get; private set; }

		#endregion Properties

		#region Public Methods
		private JobGlobalSetting()
		{
			initEmptyJobGlobalSetting();
		}

		private void initEmptyJobGlobalSetting()
		{
			Id = null;
			GlobalSettingValue = null;
		}

		private void initJobGlobalSetting( int? id, JobGlobalSettingValue globalSettingValue )
		{
			Id = id;
			// Cloning here keeps later changes to the caller's value from reaching this setting,
			// and a null value stays null.
			GlobalSettingValue = globalSettingValue != null ? globalSettingValue.CloneJobGlobalSettingValue() : null;
		}

		public static JobGlobalSetting CreateJobGlobalSettingUninitialized()
		{
			JobGlobalSetting retval = new JobGlobalSetting();

			return retval;
		}

		public static JobGlobalSetting CreateJobGlobalSetting( int? id, JobGlobalSettingValue jobGlobalSettingValue )
		{
			JobGlobalSetting retval = new JobGlobalSetting();
			retval.initJobGlobalSetting( id, jobGlobalSettingValue );

			return retval;
		}

		public static JobGlobalSetting CreateJobGlobalSettingWithDefaults( int? id )
		{
			// The id comes from the caller, while the value comes from the value type's defaults.
			JobGlobalSetting retval = CreateJobGlobalSetting( id, JobGlobalSettingValue.CreateWithDefaults() );
			return retval;
		}

		#region ICloneable Members
		public object Clone()
		{
			JobGlobalSetting clone = new JobGlobalSetting();

			clone.initJobGlobalSetting( Id, GlobalSettingValue );

			return clone;
		}
		#endregion

		public JobGlobalSetting CloneJobGlobalSetting()
		{
			return Clone() as JobGlobalSetting;
		}

		/// <summary>
		/// This is the only member that changes a setting after creation.
		/// </summary>
		public void SetId( int? id )
		{
			Id = id;
		}

		public bool IsSameJobGlobalSetting( JobGlobalSetting other )
		{
			try
			{
				// Inequality is detected through the exception from ThrowExceptionIfNotSame, which
				// is turned into false.
				ThrowExceptionIfNotSame( other );
				return true;
			}
			catch (JobComparisonException)
			{
				return false;
			}
		}

		public void ThrowExceptionIfNotSame( JobGlobalSetting other )
		{
			try
			{
				CompareHelper.ThrowIfValuesAreNotEqual( "Id", Id, other.Id );
				JobGlobalSettingValue.ThrowExceptionIfNotSameGlobalSettingValue( GlobalSettingValue, other.GlobalSettingValue );
			}
			catch (CompareException e)
			{
				// Any CompareException from the id or value comparison is wrapped in a
				// JobComparisonException carrying its message, which IsSameJobGlobalSetting
				// catches.
				throw new JobComparisonException( "JobGlobalSettings are not equal. First exception was: '" + e.Message + "'" );
			}
		}
		#endregion Public Methods
	}
}
