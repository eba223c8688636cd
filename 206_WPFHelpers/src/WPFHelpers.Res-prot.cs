/*
 * Builds WPF pack URIs for image resources and wraps them in a BitmapImage or Image;
 * LoadPackedImage delegates to LoadBmpPackedImage, and GetBmpPackedImageUri applies the same URI
 * rules without loading.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace WPFHelpers;

public sealed class Res
{
	private Res()
	{
	}

	public static Image LoadPackedImage(string path, string assemblyName)
	{
		return new Image
		{
			Source = LoadBmpPackedImage(path, assemblyName)
		};
	}

	public static BitmapImage LoadBmpPackedImage(string path, string assemblyName)
	{
		// A null assembly name means the path is appended as given, so it needs its leading "/".
		if (assemblyName == null)
		{
			return new BitmapImage(new Uri($"pack://application:,,,{path}"));
		}
		return new BitmapImage(new Uri($"pack://application:,,,/{assemblyName};component{path}"));
	}

	public static Uri GetBmpPackedImageUri(string path, string assemblyName)
	{
		if (assemblyName == null)
		{
			return new Uri($"pack://application:,,,{path}");
		}
		return new Uri($"pack://application:,,,/{assemblyName};component{path}");
	}
}
