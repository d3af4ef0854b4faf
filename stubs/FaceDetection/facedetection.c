/*
 * 替身：facedetectionx64.dll / facedetectionx86.dll（libfacedetection 的 facedetect_cnn，真实的是 CNN 人脸检测模型）。
 * 编成 libfacedetectionx64.so / libfacedetectionx86.so 放在程序旁，Mono 找 "facedetectionx64.dll" 等时即找到它。
 * 人脸 = 图中一块块相连的标记色区域（与 ViewFaceCore 替身同一规则：RGB 230,180,140，各分量容差 40，
 * 面积不足 max(64, 宽×高/400) 的不算）；置信度 = 区域填满外接框的程度与椭圆（π/4）的接近程度 ×100。
 * 结果写进 result_buffer 并返回它：int 人脸数，之后每张脸 142 个 short（284 字节），
 * x64 版为 x, y, w, h, 置信度；x86 版（FACEDETECT_X86）为 置信度, x, y, w, h —— 即 DetectFace 读取的布局。
 */
#include <math.h>
#include <stdlib.h>
#include <string.h>

#define MARKER_R 230
#define MARKER_G 180
#define MARKER_B 140
#define TOLERANCE 40
#define FACE_SIZE 284
#define MAX_FACES 256

int *facedetect_cnn(unsigned char *result_buffer, unsigned char *rgb_image_data, int width, int height, int step)
{
    int *count = (int *)result_buffer;
    int n = width * height, minArea = n / 400 > 64 ? n / 400 : 64;
    unsigned char *mask = malloc(n);
    int *stack = malloc(sizeof(int) * n);
    *count = 0;
    for (int y = 0; y < height; y++)
    {
        for (int x = 0; x < width; x++)
        {
            unsigned char *p = rgb_image_data + y * step + x * 3; /* BGR */
            mask[y * width + x] = abs(p[2] - MARKER_R) <= TOLERANCE && abs(p[1] - MARKER_G) <= TOLERANCE && abs(p[0] - MARKER_B) <= TOLERANCE;
        }
    }
    for (int start = 0; start < n && *count < MAX_FACES; start++)
    {
        if (!mask[start])
            continue;
        int top = 0, area = 0, minX = width, minY = height, maxX = 0, maxY = 0;
        stack[top++] = start;
        mask[start] = 0;
        while (top > 0)
        {
            int p = stack[--top], x = p % width, y = p / width;
            area++;
            if (x < minX) minX = x;
            if (x > maxX) maxX = x;
            if (y < minY) minY = y;
            if (y > maxY) maxY = y;
            if (x > 0 && mask[p - 1]) { mask[p - 1] = 0; stack[top++] = p - 1; }
            if (x < width - 1 && mask[p + 1]) { mask[p + 1] = 0; stack[top++] = p + 1; }
            if (y > 0 && mask[p - width]) { mask[p - width] = 0; stack[top++] = p - width; }
            if (y < height - 1 && mask[p + width]) { mask[p + width] = 0; stack[top++] = p + width; }
        }
        if (area < minArea)
            continue;
        int w = maxX - minX + 1, h = maxY - minY + 1;
        double score = 1 - 2 * fabs((double)area / (w * h) - M_PI / 4);
        short confidence = (short)floor((score < 0 ? 0 : score > 1 ? 1 : score) * 100);
        short *face = (short *)(result_buffer + 4 + FACE_SIZE * *count);
        memset(face, 0, FACE_SIZE);
#ifdef FACEDETECT_X86
        face[0] = confidence; face[1] = minX; face[2] = minY; face[3] = w; face[4] = h;
#else
        face[0] = minX; face[1] = minY; face[2] = w; face[3] = h; face[4] = confidence;
#endif
        (*count)++;
    }
    free(mask);
    free(stack);
    return count;
}
