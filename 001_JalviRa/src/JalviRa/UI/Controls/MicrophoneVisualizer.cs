/*
 * Draws two filled sine waves whose heights follow microphone loudness. Start clears the view,
 * replaces any existing capture, subscribes to its data and error events and starts it. It also
 * begins a loop that invalidates the control every 20 ms. Stop unsubscribes, disposes the capture
 * and cancels that loop. Each data block is reduced to one peak that updates two smoothed levels.
 * Every Render builds one wave from each level and advances that wave's phase.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using DotNetCampus.Logging;
using JalviRa.Utils.IO;

namespace JalviRa.UI.Controls;

public class MicrophoneVisualizer : Control
{
    private readonly Pen _pen;
    private readonly LinearGradientBrush _fillBrush;
    private readonly LinearGradientBrush _penBrush;
    private double _microphonePeak1;
    private double _microphonePeak2;

    private double _shift1; //偏移量
    private double _shift2; //偏移量

    public MicrophoneVisualizer()
    {
        _fillBrush = new LinearGradientBrush
        {
            StartPoint = new RelativePoint(new Point(0, 0), RelativeUnit.Relative),
            EndPoint = new RelativePoint(new Point(1, 0), RelativeUnit.Relative),
            GradientStops =
            [
                new GradientStop(Color.FromArgb(102, 78, 147, 255), 0),
                new GradientStop(Color.FromArgb(102, 66, 253, 187), 1)
            ]
        };
        _penBrush = new LinearGradientBrush
        {
            StartPoint = new RelativePoint(new Point(0, 0), RelativeUnit.Relative),
            EndPoint = new RelativePoint(new Point(1, 0), RelativeUnit.Relative),
            GradientStops =
            [
                new GradientStop(Color.FromArgb(255, 29, 112, 242), 0),
                new GradientStop(Color.FromArgb(255, 0, 200, 129), 1)
            ]
        };
        _pen = new Pen(_penBrush, 1.5);
    }

    /// <summary>
    /// Stop runs after ResetView, so a repeated Start replaces the previous capture and render loop
    /// instead of adding a second one. Handlers are attached before the capture starts.
    /// </summary>
    public void Start()
    {
        try
        {
            //清空画面
            ResetView();
            //移除已有的捕获器
            Stop();
            //创建新的捕获器
            _capture = new MicrophoneCapture();
            //捕获数据可用时运行
            _capture.DataReceived += CaptureDataAvailable;
            _capture.CaptureError += CaptureOnCaptureError;
            _capture.Start();
            //启动渲染线程
            _cancellation = new CancellationTokenSource();
            RenderLoopAsync(_cancellation.Token);
        }
        catch (Exception e)
        {
            Log.Error("[Microphone] 启动麦克风捕获异常", e);
        }
    }

    /// <summary>
    /// Stop is handed to the thread pool rather than run inside the capture's error callback.
    /// </summary>
    private void CaptureOnCaptureError(object? sender, EventArgs e)
    {
        // 停止麦克风工作
        Task.Run(Stop);
    }

    public void Stop()
    {
        //移除已有的捕获器
        if (_capture != null)
        {
            _capture.CaptureError -= CaptureOnCaptureError;
            _capture.DataReceived -= CaptureDataAvailable;
            _capture.Dispose();
            _capture = null;
        }

        //取消渲染线程
        _cancellation?.Cancel();
        _cancellation?.Dispose();
        _cancellation = null;
    }

    private void ResetView()
    {
        _microphonePeak1 = 0d;
        _microphonePeak2 = 0d;
        _shift1 = 0d;
        _shift2 = 0d;
        InvalidateVisual();
    }

    /// <summary>
    /// Reads the block as 16-bit little-endian signed samples scaled to -1..1: bytes 0x00, 0x80
    /// give -32768, so -1.0, absolute value 1.0. An empty block leaves peak at 0, so both levels
    /// decay toward it.
    /// </summary>
    private void CaptureDataAvailable(object? sender, byte[] bytes)
    {
        var peak = 0.0f;
        for (var i = 0; i < bytes.Length; i += 2)
        {
            //1、获取一个采样数据
            var sample = ((short)((bytes[i + 1] << 8) | bytes[i])) / 32768f;

            //2、若没有桢峰值或该样本值大于找到的桢峰值，则获取（求绝对值）
            if (sample < 0f)
            {
                sample = -sample;
            }

            if (sample > peak)
            {
                peak = sample;
            }
        }


        // Exponential smoothing: level 1 moves 11% of the way to the new peak and level 2 moves
        // 29%. Starting from 0, a full-scale peak gives 0.11 and 0.29, so the second wave reacts
        // faster.
        _microphonePeak1 = peak * 0.11 + _microphonePeak1 * 0.89;
        _microphonePeak2 = peak * 0.29 + _microphonePeak2 * 0.71;
    }

    private CancellationTokenSource? _cancellation;
    private MicrophoneCapture? _capture;

    private async Task RenderLoopAsync(CancellationToken token)
    {
        // When the token is cancelled, Task.Delay throws and the empty catch ends the loop.
        try
        {
            while (true)
            {
                if (token.IsCancellationRequested) break;
                //将引发重绘
                InvalidateVisual();
                await Task.Delay(20, token);
            }
        }
        catch
        {
        }
    }

    public override void Render(DrawingContext drawingContext)
    {
        // The first wave drifts slowly (0.03 per frame) with a smaller height factor; the second
        // drifts faster (0.11) and can rise higher.
        var cap1 = GetGeometry(ref _microphonePeak1, ref _shift1, 0.03, 0.29);
        var cap2 = GetGeometry(ref _microphonePeak2, ref _shift2, 0.11, 0.43);
        drawingContext.DrawGeometry(_fillBrush, _pen, cap1);
        drawingContext.DrawGeometry(_fillBrush, _pen, cap2);
    }

    /// <summary>
    /// Builds one sine period across Width, one point per unit, around a baseline at 98% of Height.
    /// It then closes the shape along the bottom edge so the brush fills beneath it. Amplitude is
    /// Height × factor × level: Height 100, factor 0.29 and level 0.5 give 14.5.
    /// </summary>
    private StreamGeometry GetGeometry(ref double peak, ref double shift, double shiftOffset, double amplitudeFactor)
    {
        //计算缩放
        var scaleY = Height * amplitudeFactor;
        scaleY *= peak;

        //计算位置
        var width = Width;
        var height = Height;
        var bottom = height * 0.98;

        var geometry = new StreamGeometry();
        using (var context = geometry.Open())
        {
            var now = scaleY * Math.Sin(0d / width - shift);
            context.BeginFigure(new Point(0, now + bottom), true);

            for (var i = 1d; i < width; i += 1)
            {
                //计算正弦位置
                var sin = scaleY * Math.Sin(2 * Math.PI * i / width - shift);

                context.LineTo(new Point(i, sin + bottom));
            }

            var n = scaleY * Math.Sin(2 * Math.PI * width / width - shift);
            context.LineTo(new Point(width, n + bottom));

            //底层直线矩形
            context.LineTo(new Point(width, height));
            context.LineTo(new Point(0, height));
        }

        //偏移量增加一点
        shift += shiftOffset;
        // shift grows by shiftOffset each frame and resets to 0 once past width/π; for width 314
        // that is past 100.
        if (shift > width / Math.PI)
        {
            shift = 0;
        }

        return geometry;
    }
}
