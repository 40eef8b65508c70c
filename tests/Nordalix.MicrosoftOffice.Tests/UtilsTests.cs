/*
 * Tests the Utils helpers against an application object built on a temporary XML database. Each
 * test instance gets its own folder and database, which Dispose deletes again. The tests cover
 * angle-bracket field replacement, message boxes sent through the application's handler, document
 * check-in and background polling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LDE;
using File = System.IO.File;
using Nordalix.MicrosoftOffice;
using Xunit;

public class UtilsTests : IDisposable
{
	readonly string _folder = Path.Combine(Path.GetTempPath(), "office-tests-" + Guid.NewGuid().ToString("N"));
	readonly Lime.Application _application;

	public UtilsTests()
	{
		Directory.CreateDirectory(_folder);
		var database = Path.Combine(_folder, "db.xml");
		File.WriteAllText(database, "<database><user id=\"1\" name=\"Anna\" username=\"anna\" /></database>");
		_application = new Lime.Application(database);
	}

	public void Dispose() => Directory.Delete(_folder, true);

	[Fact]
	public void PerformReplacement_ReplacesDeletesAndLeavesUnclosedFields()
	{
		// Each <field> is replaced by the callback's result, and a null result removes the field.
		Assert.True(Utils.PerformReplacement("Dear <name>, from <me>.", f => f == "name" ? "Anna" : null, out string result));
		Assert.Equal("Dear Anna, from .", result);

		// Empty brackets are not a field and are left unchanged.
		Assert.True(Utils.PerformReplacement("a<>b", f => "x", out result));
		Assert.Equal("a<>b", result);

		// An unclosed < makes the call return false and leaves the input unchanged.
		Assert.False(Utils.PerformReplacement("x<y", f => "z", out result));
		Assert.Equal("x<y", result);
	}

	[Fact]
	public void ShowMessageBox_PrefixesCaptionExceptForQuestions()
	{
		var shown = new List<string>();
		_application.MessageBoxHandler = (text, type) => { shown.Add(text); return 1; };

		// The caption and two line breaks go before the text, except when the type includes 0x20
		// or the text ends with a question mark.
		Utils.ShowMessageBox(_application, "Saved", "Report", 0x40);
		Utils.ShowMessageBox(_application, "Continue?", "Report", 0);
		Utils.ShowMessageBox(_application, "Delete it", "Report", 0x20 | 0x4);

		Assert.Equal(new[] { "Report\r\n\r\nSaved", "Continue?", "Delete it" }, shown);
		// Without an application nothing is shown and 0 is returned.
		Assert.Equal(0, Utils.ShowMessageBox(null, "lost", "Report", 0));
	}

	[Fact]
	public void CheckInDocument_ChecksInFreeFileAbandonsReadOnlyAndSkipsMissing()
	{
		var file = Path.Combine(_folder, "offer.docx");
		File.WriteAllText(file, "edited");
		var free = new Document(_application.Database, file, DocumentStateEnum.lkDocumentStateCheckedOut);
		// A writable checked-out file is read back into Contents when it is checked in.
		Utils.CheckInDocument(free);
		Assert.False(free.State.HasFlag(DocumentStateEnum.lkDocumentStateCheckedOut));
		Assert.Equal("edited", System.Text.Encoding.UTF8.GetString(free.Contents));

		var readOnly = new Document(_application.Database, file, DocumentStateEnum.lkDocumentStateCheckedOut | DocumentStateEnum.lkDocumentStateReadOnly);
		// A read-only document is no longer checked out, but its contents are not stored.
		Utils.CheckInDocument(readOnly);
		Assert.False(readOnly.State.HasFlag(DocumentStateEnum.lkDocumentStateCheckedOut));
		Assert.Null(readOnly.Contents);

		var missing = new Document(_application.Database, Path.Combine(_folder, "gone.docx"), DocumentStateEnum.lkDocumentStateCheckedOut);
		// A missing file leaves the document checked out and adds no message.
		Utils.CheckInDocument(missing);
		Assert.True(missing.State.HasFlag(DocumentStateEnum.lkDocumentStateCheckedOut));
		Assert.Empty(_application.Messages);
	}

	[Fact]
	public void StartPolling_CallsSuccessOnceAndErrorOnTimeout()
	{
		int checks = 0, successes = 0;
		var done = new ManualResetEventSlim();
		// Polls every 10 ms. Success runs once when the check first returns true, and checking
		// then stops, as the pause followed by a count of exactly 3 confirms.
		Utils.StartPolling(null, () => ++checks >= 3, () => { successes++; done.Set(); }, null, 10);
		Assert.True(done.Wait(5000));
		Thread.Sleep(100);
		Assert.Equal(1, successes);
		Assert.Equal(3, checks);

		Exception error = null;
		var failed = new ManualResetEventSlim();
		var deadline = DateTime.UtcNow.AddMilliseconds(50);
		// An exception from the check ends polling and goes to the error callback instead of
		// success.
		Utils.StartPolling(null, () => DateTime.UtcNow < deadline ? false : throw new TimeoutException("no window"),
			() => successes++, e => { error = e; failed.Set(); }, 10);
		Assert.True(failed.Wait(5000));
		Assert.IsType<TimeoutException>(error);
		Assert.Equal(1, successes);
	}
}
