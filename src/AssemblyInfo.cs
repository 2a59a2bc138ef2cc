using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[module: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2112:SecuredTypesShouldNotExposeFields")]

// アセンブリに関する一般情報は以下の属性セットをとおして制御されます。
// アセンブリに関連付けられている情報を変更するには、
// これらの属性値を変更してください。
[assembly: AssemblyTitle("バージョンアップツール")]
[assembly: AssemblyDescription("移管元のAdminConsol配下にあるツリーへスワップ先のAdminConsoleをインストールします。")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Lorvolin")]
[assembly: AssemblyProduct("Business AdminConsol")]
[assembly: AssemblyCopyright("Copyright © Lorvolin 2010")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// ComVisible を false に設定すると、その型はこのアセンブリ内で COM コンポーネントから 
// 参照不可能になります。COM からこのアセンブリ内の型にアクセスする場合は、
// その型の ComVisible 属性を true に設定してください。
[assembly: ComVisible(false)]

// 次の GUID は、このプロジェクトが COM に公開される場合の、typelib の ID を示します
[assembly: Guid("2358ed36-3816-42a1-975b-365c76c1d5fe")]

// アセンブリのバージョン情報は以下の 4 つの値で構成されています
//
//      メジャー バージョン
//      マイナー バージョン 
//      ビルド番号
//      Revision
//
[assembly: AssemblyVersion("4.5.0.3")]
[assembly: AssemblyFileVersion("4.5.0.3")]
