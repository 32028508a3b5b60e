#!/usr/bin/env python3
# Stands in for the game's time server (GetNowTime.php): `python3 time_server.py [port]` (default 8642) answers any GET on 127.0.0.1 with the local time.
import sys, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        body = time.strftime("%Y-%m-%d %H:%M:%S").encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        print("TimeServer: " + self.path, flush=True)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8642), Handler).serve_forever()
