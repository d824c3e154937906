using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CodeBase {
	///<summary>Lower values are more important. A writer set to a level writes lines of that level and every lower one, so None lines are always written.</summary>
	public enum LogLevel {
		None=0,
		ErrorLog=1,
		Error=2,
		Warning=3,
		Info=4,
		Information=4,
		Normal=5,
		Verbose=6,
		Trace=7,
	}

	///<summary>Writes log lines to files under the Logger folder of the application's base directory, one folder per log name and one file per day.</summary>
	public static class Logger {
		private const string TIMESTAMP_FORMAT="yyyy-MM-dd HH:mm:ss.fff";
		private static readonly object _lock=new object();
		///<summary>Open writers keyed by folder (daily files) or by file path (single files).</summary>
		private static readonly Dictionary<string,StreamWriter> _dictWriters=new Dictionary<string,StreamWriter>();

		///<summary>Anything that takes log lines with a level.</summary>
		public interface IWriteLine {
			void WriteLine(string data,LogLevel logLevel,string subDirectory="");
		}

		public class LoggerEventArgs:EventArgs {
			public string Data;
			public LogLevel LogLevel;

			public LoggerEventArgs(string data,LogLevel logLevel) {
				Data=data;
				LogLevel=logLevel;
			}
		}

		///<summary>The root folder of all logs.</summary>
		public static string LogRoot {
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"Logger"); }
		}

		///<summary>The folder of the given log name, made if it doesn't exist yet: callers write their own files into it (FormDebugListener's test reports).</summary>
		public static string GetDirectory(string subDirectory) {
			string directory=GetPath(subDirectory);
			Directory.CreateDirectory(directory);
			return directory;
		}

		///<summary>The folder of the given log name. A rooted path is used as it is; a leading backslash counts as relative.</summary>
		private static string GetPath(string subDirectory) {
			if(!string.IsNullOrEmpty(subDirectory) && subDirectory[0]!='\\' && Path.IsPathRooted(subDirectory)) {
				return subDirectory;
			}
			return ODFileUtils.CombinePaths(LogRoot,subDirectory);
		}

		///<summary>Writes a timestamped line to today's file of the log. When daysToKeep is positive, files of that folder older than that are deleted each time a new day's file is started.</summary>
		public static void WriteLine(string data,string subDirectory,int daysToKeep=0) {
			Write(data,subDirectory,null,false,true,daysToKeep);
		}

		public static void WriteLine(string data,string subDirectory,LogLevel logLevel) {
			Write(data,subDirectory,logLevel,false,true,0);
		}

		///<summary>Writes to the folder named after the level.</summary>
		public static void WriteLine(string data,LogLevel logLevel) {
			Write(data,logLevel.ToString(),logLevel,false,true,0);
		}

		///<summary>When isSingleFile, all lines go to one file named after the log instead of one file per day.</summary>
		public static void WriteLine(string data,string subDirectory,bool isSingleFile,bool includeTimestamp) {
			Write(data,subDirectory,null,isSingleFile,includeTimestamp,0);
		}

		public static void WriteError(string data,string subDirectory) {
			WriteLine(data,subDirectory,LogLevel.Error);
		}

		public static void WriteException(Exception e,string subDirectory) {
			WriteLine(MiscUtils.GetExceptionText(e),subDirectory,LogLevel.Error);
		}

		///<summary>True if the single file of the given log exists.</summary>
		public static bool SingleFileLoggerExists(string subDirectory) {
			return File.Exists(GetSingleFilePath(subDirectory));
		}

		private static string GetSingleFilePath(string subDirectory) {
			return GetPath(subDirectory).TrimEnd(Path.DirectorySeparatorChar)+".log";
		}

		private static void Write(string data,string subDirectory,LogLevel? logLevel,bool isSingleFile,bool includeTimestamp,int daysToKeep) {
			string directory=GetPath(subDirectory);
			string path=(isSingleFile ? GetSingleFilePath(subDirectory) : Path.Combine(directory,DateTime.Now.ToString("yyyy-MM-dd")+".log"));
			string key=(isSingleFile ? path : directory);
			string line=(logLevel==null ? "" : logLevel.ToString()+"\t")+data;
			if(includeTimestamp) {
				line=DateTime.Now.ToString(TIMESTAMP_FORMAT,CultureInfo.InvariantCulture)+"\t"+line;
			}
			lock(_lock) {
				if(_dictWriters.TryGetValue(key,out StreamWriter writer) && ((FileStream)writer.BaseStream).Name!=path) {
					writer.Dispose();//A new day has started.
					writer=null;
				}
				if(writer==null) {
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					if(daysToKeep>0) {
						DeleteOldFiles(directory,daysToKeep,SearchOption.TopDirectoryOnly,null);
					}
					writer=new StreamWriter(new FileStream(path,FileMode.Append,FileAccess.Write,FileShare.ReadWrite),Encoding.UTF8) { AutoFlush=true };
					_dictWriters[key]=writer;
				}
				writer.WriteLine(line);
			}
		}

		///<summary>Deletes the .log files in the folder that were last written more than daysToKeep ago. Stops early when funcShouldStop returns true. Returns the count deleted.</summary>
		private static int DeleteOldFiles(string directory,int daysToKeep,SearchOption searchOption,Func<bool> funcShouldStop,ODThread odThread=null,int msPause=0) {
			int countDeleted=0;
			if(!Directory.Exists(directory)) {
				return 0;
			}
			DateTime dateTimeOldest=DateTime.Now.AddDays(-daysToKeep);
			foreach(string file in Directory.GetFiles(directory,"*.log",searchOption)) {
				if((funcShouldStop!=null && funcShouldStop()) || (odThread!=null && odThread.HasQuit)) {
					break;
				}
				if(File.GetLastWriteTime(file)>=dateTimeOldest) {
					continue;
				}
				ODException.SwallowAnyException(() => {
					File.Delete(file);
					countDeleted++;
				});
				if(msPause>0) {
					odThread?.Wait(msPause);
				}
			}
			return countDeleted;
		}

		///<summary>On a background thread, deletes the .log files under directory (all logs when null) older than daysToKeep, pausing msPause between deletes. Stops when funcShouldStop returns true. onComplete gets the count deleted.</summary>
		public static void CleanupLoggerDirectoryAsync(int msPause,Func<bool> funcShouldStop,string directory,Action<int> onComplete,int daysToKeep) {
			ODThread odThread=new ODThread(o => {
				int countDeleted=DeleteOldFiles(directory??LogRoot,daysToKeep,SearchOption.AllDirectories,funcShouldStop,o,msPause);
				onComplete?.Invoke(countDeleted);
			});
			odThread.Name="CleanupLoggerDirectory";
			odThread.Start(true);
		}

		///<summary>Merges the entries of every .log file under the folder into ParsedLogs.txt there, in time order, each prefixed by its file. Lines without a timestamp belong to the entry above them.</summary>
		public static void ParseLogs(string directory) {
			List<KeyValuePair<DateTime,StringBuilder>> listEntries=new List<KeyValuePair<DateTime,StringBuilder>>();
			foreach(string file in Directory.GetFiles(directory,"*.log",SearchOption.AllDirectories)) {
				string fileName=file.Substring(directory.Length).TrimStart(Path.DirectorySeparatorChar);
				StringBuilder entry=null;
				using(StreamReader reader=new StreamReader(new FileStream(file,FileMode.Open,FileAccess.Read,FileShare.ReadWrite))) {
					string line;
					while((line=reader.ReadLine())!=null) {
						if(line.Length>=TIMESTAMP_FORMAT.Length
							&& DateTime.TryParseExact(line.Substring(0,TIMESTAMP_FORMAT.Length),TIMESTAMP_FORMAT,CultureInfo.InvariantCulture,DateTimeStyles.None,out DateTime dateTime))
						{
							entry=new StringBuilder(fileName+"\t"+line);
							listEntries.Add(new KeyValuePair<DateTime,StringBuilder>(dateTime,entry));
						}
						else if(entry!=null) {
							entry.Append("\r\n"+line);
						}
					}
				}
			}
			File.WriteAllLines(Path.Combine(directory,"ParsedLogs.txt"),listEntries.OrderBy(x => x.Key).Select(x => x.Value.ToString()));
		}

		///<summary>Closes every open log file. Later writes open them again.</summary>
		public static void CloseLogger() {
			lock(_lock) {
				foreach(StreamWriter writer in _dictWriters.Values) {
					writer.Dispose();
				}
				_dictWriters.Clear();
			}
		}
	}

	///<summary>Writes lines at or below its LogLevel to the log named BaseDirectory.</summary>
	public class LogWriter:Logger.IWriteLine {
		public LogLevel LogLevel;
		///<summary>Log name, relative to the Logger folder, or a full path.</summary>
		public string BaseDirectory;
		///<summary>Called at the end of every WriteLine with the data and its level, whether or not the line was written.</summary>
		public Action<string,LogLevel> EndWriteLine;

		public LogWriter(LogLevel logLevel,string baseDirectory) {
			LogLevel=logLevel;
			BaseDirectory=baseDirectory;
		}

		///<summary>subDirectory is a folder below BaseDirectory.</summary>
		public virtual void WriteLine(string data,LogLevel logLevel,string subDirectory="") {
			if(logLevel<=LogLevel) {
				Logger.WriteLine(data,ODFileUtils.CombinePaths(BaseDirectory,subDirectory),logLevel);
			}
			EndWriteLine?.Invoke(data,logLevel);
		}
	}

	///<summary>A LogWriter for one request: each line starts with an id shared by all lines of the request.</summary>
	public class LogRequest:LogWriter {
		public readonly string RequestId=Guid.NewGuid().ToString("N").Substring(0,8);

		public LogRequest(LogLevel logLevel,string baseDirectory) : base(logLevel,baseDirectory) {
		}

		public override void WriteLine(string data,LogLevel logLevel,string subDirectory="") {
			base.WriteLine("["+RequestId+"] "+data,logLevel,subDirectory);
		}
	}

	///<summary>Hands each line, with its level, to a delegate.</summary>
	public class LogDelegate:Logger.IWriteLine {
		private readonly Action<string,LogLevel> _writeLine;

		public LogDelegate(Action<string,LogLevel> writeLine) {
			_writeLine=writeLine;
		}

		public void WriteLine(string data,LogLevel logLevel,string subDirectory="") {
			_writeLine(data,logLevel);
		}
	}
}
