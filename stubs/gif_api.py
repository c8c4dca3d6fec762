# A stand-in for the remote gif API: python3 stubs/gif_api.py FOLDER PORT serves FOLDER's gifs on 127.0.0.1:PORT.
import http.server, os, random, sys

folder = sys.argv[1]


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = self.path.split("?")[0]
        name = path.rsplit("/", 1)[-1]
        if path.endswith("gifs/screensaver"):
            url = "http://%s/%s" % (self.headers["Host"], random.choice(os.listdir(folder)))
            body = ('{"data":{"image_original_url":"%s"}}' % url.replace("/", "\\/")).encode()
        elif name in os.listdir(folder):
            body = open(os.path.join(folder, name), "rb").read()
        else:
            return self.send_error(404)
        self.send_response(200)
        self.end_headers()
        self.wfile.write(body)


http.server.HTTPServer(("127.0.0.1", int(sys.argv[2])), Handler).serve_forever()
