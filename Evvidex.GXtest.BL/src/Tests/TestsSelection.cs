/*
 * Collects what a run should execute: runner tests (unit, web, REST) with their object keys, SD
 * test names and suite names. Selections are built per object or per test type and merged with
 * Join. ThereIsSomethingToRun checks the three run lists and ignores AllKeys.
 */
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.Common.Execution;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using System.Collections.Generic;

namespace Evvidex.GXtest.BL.Tests
{
	public class TestsSelection
	{
		private List<Test> runnerTests = new List<Test>();
		private List<string> mobileTestsNames = new List<string>();
		private List<string> suites = new List<string>();
		/// <summary>
		/// AddTest adds a key only for runner tests, parallel to runnerTests.
		/// </summary>
		private List<string> allKeys = new List<string>();

		public TestsSelection()
		{
		}

		/// <summary>
		/// A TestSuite is stored by qualified name only. Any other object is cast to Procedure, so
		/// an object of any other type throws InvalidCastException.
		/// </summary>
		public TestsSelection(KBObject test)
		{
			if (test is TestSuite)
			{
				suites.Add(test.QualifiedNameString);
			}
			else
			{
				AddTest((Procedure)test, TestObjectsHelper.GetTestType(test), test.Key.ToString());
			}
		}

		public List<Test> RunnerTests
		{
			get { return runnerTests; }
			set { runnerTests = value; }
		}

		public List<string> MobileTestsNames
		{
			get { return mobileTestsNames; }
			set { mobileTestsNames = value; }
		}

		public List<string> Suites
		{
			get { return suites; }
			set { suites = value; }
		}

		public List<string> AllKeys
		{
			get { return allKeys; }
			set { allKeys = value; }
		}

		public bool ThereIsSomethingToRun
		{
			get
			{
				return RunnerTests.Count > 0
						|| MobileTestsNames.Count > 0
						|| Suites.Count > 0;
			}
		}

		/// <summary>
		/// Appends the input's lists without removing duplicates. A null input or a null or empty
		/// list is skipped.
		/// </summary>
		public void Join(TestsSelection input)
		{
			if (input != null)
			{
				if (input.RunnerTests?.Count > 0)
				{
					runnerTests.AddRange(input.RunnerTests);
				}

				if (input.mobileTestsNames?.Count > 0)
				{
					mobileTestsNames.AddRange(input.mobileTestsNames);
				}

				if (input.Suites?.Count > 0)
				{
					suites.AddRange(input.Suites);
				}

				if (input.AllKeys?.Count > 0)
				{
					allKeys.AddRange(input.AllKeys);
				}
			}
		}

		public void AddTest(Procedure test, TestType testType, string entityKey)
		{
			// Types other than the four listed, such as Pbt, are ignored. SD tests get no key.
			switch (testType)
			{
				case TestType.UnitTest:
				case TestType.Web:
				case TestType.Rest:
					runnerTests.Add(new Test(test.QualifiedNameString, testType));
					AllKeys.Add(entityKey);
					break;
				case TestType.SD:
					mobileTestsNames.Add(test.QualifiedNameString);
					break;
			}
		}

		public void AddTest(KBObject test)
		{
			AddTest((Procedure)test, TestObjectsHelper.GetTestType(test), test.Key.ToString());
		}
	}
}
