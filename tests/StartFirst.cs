using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCollectionOrderer("StartFirst", "Tests")]

/// Runs the test classes in a fixed order, the J1 start test first: it checks the requests that only the first
/// boot of the process sends (the agents' static constructors run once), and the device id cached at the first
/// session start.
public class StartFirst : ITestCollectionOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		return collections.OrderBy(c => c.DisplayName.EndsWith(" StartTests") ? 0 : 1).ThenBy(c => c.DisplayName, StringComparer.Ordinal);
	}
}
